/*
 * Two-state toggle that positions a bar image horizontally: SetState moves it to _pos[0] when off
 * or _pos[1] when on. Awake fills default positions from the bar width if fewer than two are
 * given, collects the child labels for SetTitle, and starts in the off state.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionWidget : MonoBehaviour
{
    public Image _bar;
    public float[] _pos;
    public Label[] _onOff;

    private float _currPos;
    private bool _bState = true;
    public bool State
    {
        get
        {
            return _bState;
        }
    }

    void Awake()
    {
        // With fewer than two positions, off is 0 and on is the bar's own width; a bar 120 wide
        // moves between x 0 and x 120.
        if (_pos == null || _pos.Length < 2)
        {
            _pos = null;
            _pos = new float[2];
            _pos[0] = 0F;
            _pos[1] = _bar.rectTransform.sizeDelta.x;
        }
        _onOff = gameObject.GetComponentsInChildren<Label>(true);
        if (_onOff == null)
        {
            _onOff = gameObject.GetComponentsInChildren<Label>();
        }
        Assert.Be(_onOff.Length == 2, "OptionWidget onOff label err 1");
        SetState(false);
    }

    public void SetState(bool state)
    {
        _bState = state;
        if (_pos.Length >= 2)
        {
            if (_bState)
            {
                _currPos = _pos[1];
            }
            else
            {
                _currPos = _pos[0];
            }
            SetPos();
        }
    }

    public void SetTitle(string on, string off)
    {
        if (_onOff != null)
        {
            // Label order follows GetComponentsInChildren, so the first child label gets the on
            // text and the second gets the off text.
            _onOff[0].Text = on;
            _onOff[1].Text = off;
        }
    }

    private void SetPos()
    {
        // Only x changes; the bar keeps its current anchored y.
        _bar.rectTransform.anchoredPosition = new Vector2(_currPos, _bar.rectTransform.anchoredPosition.y);
    }
}
