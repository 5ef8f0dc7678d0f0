/*
 * Shows one limited-time summon card, for either the Small or the Middle card type, with its
 * single-buy and ten-buy prices, its free-draw state and a countdown. Init only marks the widget
 * dirty, and the next LateUpdate loads the goods and free state from StoreManager and then
 * redraws. A button click, or a matching UI_SP_FineWeapon_Buy_OneOrTen event, leads to Buy. Buy
 * checks the free state or the player's funds and sends the purchase request. On success, the
 * OnBuySucc coroutine plays the video, opens the award popup and broadcasts the purchased item id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Outset;
using UnityEngine.UI;

/// 神兵类型
public enum CardType { 
	Small, //小神兵
	Middle //中神兵
}

/// 限时召唤的处理界面(小神兵和中神兵共用）
public class FineWeaponCardWidget : WidgetBase
{
	public GameObject priceBuyOneObj;
	/// 每次花费的价钱
	public Label priceBuyOne;

	/// 价钱的图标
	public Image redIcon;

	/// <summary>
	/// 10次购买的价钱
	/// </summary>
	public Label priceBuyTen;

	/// <summary>
	/// 购买10次的打折信息
	/// </summary>
	public Label saleLabel;

	/// <summary>
	/// 购买的信息
	/// </summary>
	public Label tipBuyOne;

	/// <summary>
	/// 时间倒计算的区域
	/// </summary>
	public GameObject timeObj ;

	/// <summary>
	/// 倒计时
	/// </summary>
	public TimeCountDown timeCount;

	/// <summary>
	/// 购买结束的时候的背景
	/// </summary>
	public GameObject blackMask;

	/// <summary>
	/// Chooses gold goods (Small) or diamond goods (any other value) in RefreshData, the preview
	/// type in DescBtnClicked, and which broadcast buy requests OnBuyMore accepts.
	/// </summary>
	public CardType cardType = CardType.Small;

	/// <summary>
	/// 购买一次显示的次数
	/// </summary>
	private int _MiddleBuyOneShowTimes = 10;

	private BuyType _buyType;

	private PurchaseItem _buyOne;

	private PurchaseItem _buyTen;

	/// <summary>
	/// Free-draw state read by RefreshUI and IsFreeBuy; it changes only when RefreshData runs.
	/// </summary>
	private FreeBuyData _freeBuyData;


	#region MonoBehaviour methods

	/// <summary>
	/// Registering here and unregistering in OnDisable means a hidden card ignores broadcast buy
	/// requests.
	/// </summary>
	private void OnEnable()
	{
		AttachEvent();
	}
	
	private void OnDisable()
	{
		DetachEvent();
	}
	
	private void OnDestroy()
	{
		DetachEvent();
	}
	
	private void LateUpdate()
	{
		if (_isDirty)
		{
			// The flag is cleared before refreshing, so repeated Init calls within one frame cause
			// a single reload.
			_isDirty = false;
			RefreshData();
			RefreshUI();
		}
	}
	
	#endregion
	
	public override void Init(params object[] options)
	{
		// The options are ignored; loading is deferred to the next LateUpdate.
		_isDirty = true;
	}
	
	#region user events

	//点击了购买一次
	public void BuyOneBtnClicked()
	{
		this._buyType = BuyType.One;
		this.Buy(BuyType.One);
	}

	/// <summary>
	/// 购买10次
	/// </summary>
	public void BuyTenBtnClicked()
	{
		this._buyType = BuyType.Ten;
		this.Buy(BuyType.Ten);
	}

	/// <summary>
	/// 描述文案
	/// </summary>
	public void DescBtnClicked()
	{
		WeaponPreviewType weaponType = cardType == CardType.Small ? WeaponPreviewType.Small : WeaponPreviewType.Middle;
		FrameWork.Singleton<PageManager>.Instance.PopPage("StoreWeaponPreViewPopPage", weaponType);
	}

	#endregion
	
	#region private methods

	/// <summary>
	/// 刷新商品的购买信息
	/// </summary>
	private void RefreshData()
	{
		//小神兵和中神兵需要单独的处理刷新
		if (this.cardType == CardType.Small)
		{
			// The Small card reads the gold single and ten-buy items and the gold free state.
			this._buyOne = FrameWork.Singleton<StoreManager>.Instance.GetGoldBuyOne();
			this._buyTen = FrameWork.Singleton<StoreManager>.Instance.GetGoldBuyTen();
			this._freeBuyData = FrameWork.Singleton<StoreManager>.Instance.IsFreeGoldBuyOne();	

			//设置神兵的倒计时的前面的信息
			this.timeCount.SetPreWord(Localization.Instance.GetText("shop010") + ": ");
		}
		else
		{
			// Any non-Small card reads the diamond goods instead.
			this._buyOne = FrameWork.Singleton<StoreManager>.Instance.GetDiamondBuyOne();
			this._buyTen = FrameWork.Singleton<StoreManager>.Instance.GetDiamondBuyTen();
			this._freeBuyData = FrameWork.Singleton<StoreManager>.Instance.IsFreeDiamondBuyOne();	

			//设置神兵的倒计时的前面的信息
			this.timeCount.SetPreWord(Localization.Instance.GetText("shop010") + ": ");

			// Only the Middle branch updates the show count, and only the Middle tip text reads
			// it.
			this._MiddleBuyOneShowTimes = FrameWork.Singleton<StoreManager>.Instance.GetShowTimesOfMiddleCardBuyOne();
		}
	}

	/// <summary>
	/// 刷新UI
	/// </summary>
	private void RefreshUI()
	{
		// While a free draw is available, the price label shows the free text and the countdown is
		// hidden.
		if (this._freeBuyData.isFree)
		{
			this.timeObj.SetActive(false);
			this.priceBuyOneObj.SetActive(true);
			this.redIcon.gameObject.SetActive(true);
			this.priceBuyOne.Text = Localization.Instance.GetText("shop013"); //设置免费
		}
		else
		{
			//价钱
			this.priceBuyOneObj.SetActive(true);
			this.redIcon.gameObject.SetActive(false);
			this.priceBuyOne.Text = this._buyOne.price + string.Empty;

			//处理时间
			if (this._freeBuyData.boughtTimes < this._freeBuyData.maxFreeTimes)
			{
				// The countdown runs only while free uses remain; when it expires, the callback
				// reloads and redraws so the free state appears.
				this.timeObj.SetActive( true);
				this.timeCount.Reset(this._freeBuyData.lastBuyTime, this._freeBuyData.freeDuration,TimeDisplayType.h_m_s, () =>
				{
					//一次购买完成刷新界面
					RefreshData();
					RefreshUI();
				});
			}
			else
			{
				this.timeObj.SetActive(false);
			}
		}
		
		//信息的显示
		if (this.cardType == CardType.Small)
		{
			string formatSting = string.Empty;
			// Remaining free uses are maxFreeTimes minus boughtTimes; for example, 5 and 2 show
			// "label: 3/5" in white, and 0 remaining is shown in red.
			if (this._freeBuyData.maxFreeTimes - this._freeBuyData.boughtTimes > 0)
			{
				formatSting = "{0}: <color=white>{1}/{2}</color>";
			}
			else
			{
				formatSting = "{0}: <color=red>{1}</color><color=white>/{2}</color>";
			}
			this.tipBuyOne.Text = string.Format(formatSting, Localization.Instance.GetText("shop012"),
				this._freeBuyData.maxFreeTimes - this._freeBuyData.boughtTimes, this._freeBuyData.maxFreeTimes);
		}
		else
		{
			this.tipBuyOne.Text = string.Format(Localization.Instance.GetText("shop051"), _MiddleBuyOneShowTimes);
		}
		
		//设置下方的价钱
		this.priceBuyTen.Text = this._buyTen.price + string.Empty;
		// The ratio is the per-draw ten-buy price over the single price; for example, 900 and 100
		// give 0.9, which GetSaleDesc turns into "10%".
		this.saleLabel.Text = string.Format(Localization.Instance.GetText("shop011"), GetSaleDesc(this._buyTen.price * 0.1f / this._buyOne.price));
	}

	/// <summary>
	/// 购买商品
	/// </summary>
	/// <param name="type"></param>
	private void Buy(BuyType type)
	{
		PurchaseItem si = this._buyTen;
		if (type == BuyType.One)
		{
			si = this._buyOne;
		}

		// 当前是否是免费的？
		if(!this.IsFreeBuy(type))
		{
			// Funds are checked only for paid buys; a free single buy skips the check.
			if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(si.id))
			{
				FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)si.price_type);
				return;
			}
		}

		bool isFree = this.IsFreeBuy(type);
		// The quantity is always 1 and no failure callback is given, so a failed request leaves
		// the UI unchanged.
		FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoods(si.id, isFree, 1,
		                                                  (List<AwardData> awards) =>
		{
			// A coroutine is used because the success handling spans a frame.
			StartCoroutine(OnBuySucc(type, awards));
		}, null);
	}
	
	private IEnumerator OnBuySucc(BuyType type, List<AwardData> awards)
	{
		//放一个黑色的背景
		if (this.blackMask != null)
		{
			this.blackMask.SetActive(true);
		}
		this.ShowBuySuccCG(type);
		// The movie is started before this wait, so the mask covers the screen until the frame
		// ends.
		yield return new WaitForEndOfFrame();
		if (this.blackMask != null)
		{
			this.blackMask.SetActive(false);
		}
		// show award page
		PurchaseItem pi = this._buyTen;
		if (type == BuyType.One)
		{
			pi = this._buyOne;
		}

		//根据购买类型显示获得的弹窗
		FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetAwardPopPage", this.cardType, type, awards);

		// refresh ui
		if (type == BuyType.One)
		{
			// Only a single buy refreshes this card's data and view.
			RefreshData();
			RefreshUI();
		}

		// msg
		EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_FineWeapon_Buy_OneOrTen_Succ, pi.id);
	}

	/// <summary>
	/// 购买成功后显示cg 播放视频
	/// </summary>
	/// <param name="type"></param>
	private void ShowBuySuccCG(BuyType type)
	{
		//停止背景音乐
		FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();

		string videoName = string.Empty;
		if (type == BuyType.One)
		{
			videoName = "oneGot.mp4";
		}
		else
		{
			videoName = "tenGot.mp4";		
		}
		// The movie plays on a black background, aspect-filled, and input cancels it.
		Handheld.PlayFullScreenMovie(videoName, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
	}
	
	/// <summary>
	/// A ten-buy is never free; a single buy mirrors isFree from the last RefreshData.
	/// </summary>
	private bool IsFreeBuy(BuyType bType)
	{
		bool isFreeBuy = false;
		if (bType == BuyType.One)
		{
			isFreeBuy = this._freeBuyData.isFree;
		}
		return isFreeBuy;
	}
	
	/// <summary>
	/// 计算折扣的多少
	/// </summary>
	/// <param name="times"></param>
	/// <returns></returns>
	private string GetSaleDesc(float times)
	{
		// The ratio becomes a percentage rounded up, so the discount rounds down; for example,
		// 0.855 gives 86 and returns "14%".
		times = 100f * times;
		int intTimes = Mathf.CeilToInt(times);

		return ( 100 - intTimes) + "%";
	}
	#endregion
	
	#region event dispatcher
	
	private void AttachEvent()
	{
		EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_FineWeapon_Buy_OneOrTen, OnBuyMore);
	}

	private void DetachEvent()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_FineWeapon_Buy_OneOrTen, OnBuyMore);
	}
	
	private object[] OnBuyMore(bool hasCallback, object[] options)
	{
		// options[0] is the card type and options[1] the buy type; the filter lets only the
		// matching card act on a broadcast.
		CardType cardType = (CardType)options[0];
		BuyType buyType = (BuyType)options[1];

		if (cardType == this.cardType)
		{
			Buy(buyType);
		}
		return null;
	}
	#endregion
	
}
