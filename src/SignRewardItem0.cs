/*
 * Draws one cumulative reward cell in a state that SignPage sets. A click sends the award and that
 * state through UI_TOTAL_SIGN.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class SignRewardItem0 : MonoBehaviour
{
	public Label _reawrdTime;
	public Text _day; 
	public Image _signFlag;
	public Image _backGround;
	public Button _signButton;
	public Sprite _highLight;
	public Image _imgAni;
	private int _id;
	private int _flag;
	private SignAccAward _award;

	public void Init(SignAccAward saa ,int dayCount, int flag)
	{
		_imgAni.gameObject.SetActive(false);
		_award = saa;
		_day.text = string.Format(Localization.Instance.GetText("shop031"), dayCount);
		// State 0, not reached, shows the empty mark. State 1, reachable, hides the mark box,
		// highlights the background and plays the animation. Any other value counts as claimed and
		// shows the mark.
		if (flag == 0)
		{
			_signFlag.transform.parent.gameObject.SetActive(true);
			_signFlag.enabled = false;
			_backGround.overrideSprite = null;
		}
		else if (flag == 1)
		{
			_signFlag.transform.parent.gameObject.SetActive(false);
			_backGround.overrideSprite = _highLight;
			_imgAni.gameObject.SetActive(true);
		}
		else
		{
			_signFlag.transform.parent.gameObject.SetActive(true);
			_signFlag.enabled = true;
			_backGround.overrideSprite = null;
		}
		_flag = flag;
	}

	public void OnClick()
	{
		EventDispatcher.SendEvent(UIEventKeyDef.UI_TOTAL_SIGN,_award,_flag);
	}

}
