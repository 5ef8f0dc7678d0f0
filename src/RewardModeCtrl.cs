/*
 * Reward-mode toggle on the survival page. Clicking it broadcasts close events to the other
 * toggles plus its own click event, then lights itself. A close event dims it to 0.7 scale with
 * the closed material and black icon. An is-show event shows or hides the whole object, depending
 * on whether StageManager has the reward mode open.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewardModeCtrl : MonoBehaviour {
	public Image BG;                        // 背景遮罩
	public GameObject IsOn;                 // 激活灯光
	public Material _Material;              // 关闭时材质
	public Color IconWhite;                 // 开启状态下的Icon颜色
	public Color IconBlack;                 // 关闭状态下的Icon颜色
	public Image Icon;//Icon图

    /// <summary>
    /// 开关按钮
    /// </summary>
    public void ClickReward()
    {
        // Two targets are reached by plain string names and the rest by UIEventKeyDef keys;
        // RewardModeClose is left out, so the click never dims this toggle.
        EventDispatcher.SendEvent("MSClicked_CloseClick");
		EventDispatcher.SendEvent ("DaliyTaskModelCtrl_CloseClick");
		EventDispatcher.SendEvent (UIEventKeyDef.UI_SurvivalModePage_ClickRewardModelEvent);
		EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick);
		EventDispatcher.SendEvent (UIEventKeyDef.UI_SurvivalModePage_BlackListClose);
		EventDispatcher.SendEvent (UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose);
        RewardModeEnter();
     	}

	/// <summary>
	/// Registered in Awake rather than OnEnable, so the listeners stay registered while IsShwo has
	/// the object hidden.
	/// </summary>
	void Awake() {
		EventDispatcher.RegEvent (UIEventKeyDef.UI_SurvivalModePage_RewardModeClose, Close);
		EventDispatcher.RegEvent (UIEventKeyDef.UI_SurvivalModePage_RewardModeIsShow, IsShwo);
	}

	void OnDestroy() {
		EventDispatcher.UnRegEvent (UIEventKeyDef.UI_SurvivalModePage_RewardModeClose, Close);
		EventDispatcher.UnRegEvent (UIEventKeyDef.UI_SurvivalModePage_RewardModeIsShow, IsShwo);
	}

	private object[] Close(bool hasCallBack, params object[] options)
	{
		RewardModeClose ();
		return null;
	}
    /// <summary>
    /// 开关按钮关闭
    /// </summary>
    public void RewardModeClose() {
        IsOn.SetActive(false);
        BG.material = _Material; 
        Icon.color = IconBlack;
        transform.localScale = Vector3.one * 0.7f;
    }
    /// <summary>
    /// 开关按钮打开
    /// </summary>
    public void RewardModeEnter() {
        IsOn.SetActive(true);
        BG.material = null;
        Icon.color = IconWhite;
        transform.localScale = Vector3.one;
    }

	private object[] IsShwo(bool hasCallBack, params object[] options)
	{
		if (FrameWork.Singleton<StageManager>.Instance.IsOpenTheMode (GlobalMiscData.GameMode.RewardMode)) {
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
		return null;
	}
}
