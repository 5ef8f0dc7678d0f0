using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Double-kill mode toggle; unlike the other toggles it registers its close listener on enable, so
/// that listener only reacts while active.
/// </summary>
public class MoDoubleKill : MonoBehaviour {
	public Image BG;                                //背景遮罩
	public GameObject IsOn;                         //激活状态下的灯光图片
	public Material _Material;                      //关闭状态下的材质
	public Color IconWhite;                         //激活状态下的颜色
	public Color IconBlack;                         //关闭状态下的颜色
	public Image Icon;                              //Icon
	void Awake() {
		EventDispatcher.RegEvent (UIEventKeyDef.UI_SurvivalModePage_MoDoubleKillIsShow, IsShwo);
	}
	void OnDestroy() {
		EventDispatcher.UnRegEvent (UIEventKeyDef.UI_SurvivalModePage_MoDoubleKillIsShow, IsShwo);
	}
    /// <summary>
    /// Close listener registered here and dropped in OnDisable, so close events sent while this object
    /// is hidden are not received.
    /// </summary>
    void OnEnable() {
		EventDispatcher.RegEvent (UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick, CloseClick);
    }
    /// <summary>
    /// 特殊的关闭所有打开的活动界面等
    /// </summary>
    void OnDisable() {
		// Sent before unregistering, so this control's own close handler still runs and it is left
		// in the off state on disable.
		EventDispatcher.SendEvent (UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick);
		EventDispatcher.UnRegEvent (UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick, CloseClick);
    }

	private object[] CloseClick(bool hasCallBack, params object[] options)
	{
		CloseDaliyTask ();
		return null;
	}

	/// <summary>
	/// 关闭
	/// </summary>
	public void CloseDaliyTask() {
		IsOn.SetActive(false);
		BG.material = _Material;
		Icon.color = IconBlack;
		transform.localScale = Vector3.one * 0.7f;
	}
    /// <summary>
    /// 激活打开
    /// </summary>
    public void OnClickMoDoubleTask()
	{
		IsOn.SetActive(true);
		Icon.color = IconWhite;
		BG.material = null;
		// Selected scale is 1.1, larger than the 1.0 used by the other mode toggles.
		transform.localScale = Vector3.one * 1.1f;
		// Closes every other mode toggle so only one appears selected at a time.
		EventDispatcher.SendEvent("MSClicked_CloseClick");
		EventDispatcher.SendEvent ("DaliyTaskModelCtrl_CloseClick");
		EventDispatcher.SendEvent (UIEventKeyDef.UI_SurvivalModePage_ClickDoubleKillEvent);
		EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeClose);
		EventDispatcher.SendEvent (UIEventKeyDef.UI_SurvivalModePage_BlackListClose);
		EventDispatcher.SendEvent (UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose);

	}

	private object[] IsShwo(bool hasCallBack, params object[] options)
	{
		// Visibility follows whether the MultipleHit mode is unlocked.
		if (FrameWork.Singleton<StageManager>.Instance.IsOpenTheMode (GlobalMiscData.GameMode.MultipleHit)) {
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
		return null;
	}
}
