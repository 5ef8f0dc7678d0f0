/*
 * Shows a before-and-after stat row: a title, the current value, and an arrow with a new value
 * that appear only when the new value is higher. Each Refresh overload first writes v1 using one
 * ConvertUtil formatter. It then calls Check, which shows or hides the arrow and the second label,
 * and formats v2 only when Check returns true.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class UpgradeLabelExt : MonoBehaviour {

    public Label _title;
    public Label _value1;
    public Image _arraw;
    public Label _value2;

	public void RefreshTitle(string title) {
		_title.Text = title;
	}

    public void RefreshInt(int v1, int v2) {
        _value1.Text = ConvertUtil.ConvertIntString(v1);
		if(Check(v1, v2))
        	_value2.Text = ConvertUtil.ConvertIntString(v2);
    }

    /// <summary>
    /// Takes floats but formats them with ConvertIntString, the same as the int overload.
    /// </summary>
    public void RefreshInt(float v1, float v2) {
        _value1.Text = ConvertUtil.ConvertIntString(v1);
        if (Check(v1, v2))
            _value2.Text = ConvertUtil.ConvertIntString(v2);
    }

    public void RefreshFloat(float v1, float v2) {
        _value1.Text = ConvertUtil.ConvertFloatString(v1, false);
        if (Check(v1, v2))
            _value2.Text = ConvertUtil.ConvertFloatString(v2, false);
    }

    public void RefreshFloatMultiply100(float v1, float v2) {
        _value1.Text = ConvertUtil.ConvertFloatStringMultiply100(v1, false);
        if (Check(v1, v2))
            _value2.Text = ConvertUtil.ConvertFloatStringMultiply100(v2, false);
    }
    
    public void RefreshPercent(float v1, float v2) {
        _value1.Text = ConvertUtil.ConvertPercentString(v1, false);
        if (Check(v1, v2))
            _value2.Text = ConvertUtil.ConvertPercentString(v2, false);
    }

    public void RefreshPercentMultiply100(float v1, float v2) {
        _value1.Text = ConvertUtil.ConvertPercentStringMultiply100(v1, false);
        if (Check(v1, v2))
            _value2.Text = ConvertUtil.ConvertPercentStringMultiply100(v2, false);
    }
    
    enum LabelDataFormatType { 
        IntFormat,
        FloatFormat,
        FloatMultiply100Format,
        PercentFormat,
        PercentMultiply100Format
    }

	/// <summary>
	/// Only a strictly higher v2 counts. For example, v1=5 and v2=7 shows the arrow and returns
	/// true, while v1=5 and v2=5 hides both and returns false.
	/// </summary>
	private bool Check(float v1, float v2) {
		if(v1 < v2) {
			_value2.gameObject.SetActive(true);
			_arraw.gameObject.SetActive(true);
			return true;
		} else {
			// When hidden, _value2 keeps whatever text an earlier call gave it, because the
			// callers skip writing v2.
			_value2.gameObject.SetActive(false);
			_arraw.gameObject.SetActive(false);
		}

		return false;
	}
}
