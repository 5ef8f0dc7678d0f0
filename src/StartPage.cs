/*
 * Start screen with one action: it gets the stage selection from the section manager and opens the
 * WeaponReplace page with that selection as its option.
 */
using UnityEngine;
using DG.Tweening;

public class StartPage : PageBase
{
	#region start
	// Use this for initialization
	void Start()
    {
		
	}
	#endregion

	#region 临时进入模块场景
	/// <summary>
	/// 临时进入模块场景
	/// </summary>
	public void OnNextPage()
	{
		StageSelect stageSelect = FrameWork.Singleton<SectionManager>.Instance.GetStageSelect();
		FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponReplace", stageSelect);
	}
	#endregion
}
