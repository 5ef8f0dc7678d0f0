using UnityEngine;
using DG.Tweening;

/// <summary>
/// Result page whose only action returns to the main menu scene.
/// </summary>
public class WinResultPage : PageBase
{
	#region start
	// Use this for initialization
	void Start()
    {
		
	}
	#endregion
	#region update
	// Update is called once per frame
	void Update()
    {
		
	}
	#endregion

	#region 返回游戏
	/// <summary>
	/// 返回游戏
	/// </summary>
	public void OnReturnGame()
	{
		// Loads UIScene and opens GameMainPage in it.
		FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene", "GameMainPage");
	}
	#endregion
}
