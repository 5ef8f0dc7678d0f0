/*
 * Mode toggle on the survival page: from Awake until OnDestroy it answers open, close and
 * refresh-progress events. It switches between a lit look (full scale, no material, white icon,
 * light on) and a dimmed one (0.7 scale, closed material, black icon), and sets its slider to the
 * share of stages won in the current chapter. Clicking only hands off to StageManager's
 * MainStageEvent; the lit look comes from the open event.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Outset;
public class MasterMissionModeCtrl : MonoBehaviour {
	public Image BG;                        // 背景遮罩
	public GameObject IsOn;                 // 激活灯光
	public Material _Material;              // 关闭时材质
	public Color IconWhite;                 // 开启状态下的Icon颜色
	public Color IconBlack;                 // 关闭状态下的Icon颜色
	public Image Icon;                      // Icon图
	public Slider Progress;                 // 进度条
    /// <summary>
    /// 开关按钮
    /// </summary>
    public void ClickThread()
    {
        StageManager.Instance.MainStageEvent();
    }
	
	void Awake() {
		EventDispatcher.RegEvent (UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose, Close);
		EventDispatcher.RegEvent (UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeOpen, Open);
		EventDispatcher.RegEvent (UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeRefreshProgress, RefreshProgress);
	}

	void OnDestroy() {
		EventDispatcher.UnRegEvent (UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeOpen, Open);
		EventDispatcher.UnRegEvent (UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeClose, Close);
		EventDispatcher.UnRegEvent (UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeRefreshProgress, RefreshProgress);
	}

	/// <summary>
	/// Event handlers ignore hasCallBack and options and return null.
	/// </summary>
	private object[] Close(bool hasCallBack, params object[] options)
	{
		MasterMissionModeClose ();
		return null;
	}

	private object[] Open(bool hasCallBack, params object[] options)
	{
		MasterMissionModeEnter ();
		return null;
	}
    /// <summary>
    /// 开关按钮关闭
    /// </summary>
    public void MasterMissionModeClose() {
		IsOn.SetActive (false);
		BG.material = _Material; 
		Icon.color = IconBlack;
		transform.localScale = Vector3.one * 0.7f;
	}

    /// <summary>
    /// 开关按钮打开
    /// </summary>
    public void MasterMissionModeEnter() {
		IsOn.SetActive (true);
		BG.material = null;
		Icon.color = IconWhite;
		transform.localScale = Vector3.one;
	}
		
	/// <summary>
	/// 刷新进度条
	/// </summary>
	private object[] RefreshProgress(bool hasCallBack, params object[] options) {
		float max=StageManager.Instance.GetMaxStageNumOfChapter (StageManager.Instance.CurrentChapter.ChapterID);
		float value=StageManager.Instance.GetWinnedStageCountInCurChpter(StageManager.Instance.CurrentChapter.ChapterID);
		// When the chapter has no stages, the slider keeps its previous value instead of dividing
		// by zero.
		if(max!=0)
		{
			// With 4 of 10 stages won, 0.1 * 4 gives 0.4.
			Progress.value=(1f/max)*value;
		}

		return null;
	}
}
