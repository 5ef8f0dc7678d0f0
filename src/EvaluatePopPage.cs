/*
 * Rating popup. Star images are tinted up to a chosen index, and EvaluateGame opens the app market
 * and then closes; the market callback may grant a coin reward.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Evaluate弹窗.
/// </summary>
public class EvaluatePopPage : PopPageBase
{
	public Image[] images;
	int index;
	public Color color = Color.yellow;
	// Use this for initialization
	void Start()
	{
		SetXing(4);
	}

	// Update is called once per frame
	void Update()
	{

	}
	public override void Close()
	{
		base.Close();
	}
	public void EvaluateGame()
	{
		SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.OpenAPPMarket(OnEvaluateSuccess);
		Close();
	}
	void OnEvaluateSuccess(string productID)
	{
		Debug.Log("OnEvaluateSuccess");	
		if (productID == string.Empty)
		{
			// Grants 5000 coins and no diamonds, stores finishEvaluate = 1 in PlayerPrefs, and
			// asks the main page to refresh.
			IssueEvaluateReward(5000, 0);
			PlayerPrefs.SetInt("finishEvaluate", 1);
			Debug.Log("evaluate:OnEvaluateSuccess--------->"+ PlayerPrefs.HasKey("finishEvaluate"));
			EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI);
		}
	}

	public void IssueEvaluateReward(int coinRewards, int diamondRewards)
	{
		Debug.Log("IssueEvaluateReward");
		DGAddService.Instance.AddReward(coinRewards, diamondRewards, awards =>
		{
			// The reward page receives the Gold and Gem values the service reports.
			AddMoney ad = (AddMoney)awards;
			FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", ad.Gold, ad.Gem);
		});
	}
	public void SetXing(int value)
	{
		for (int i = 0; i < images.Length; i++)
		{
			// The bound is inclusive, so SetXing(4) from Start tints indices 0 to 4, which is five
			// images.
			if (i <= value)
			{
				images[i].color = color;
			}
			else
			{
				images[i].color = Color.white;
			}
		}
		index = value;
	}
}
