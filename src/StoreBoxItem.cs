/*
 * Shows one box or gift goods entry, identified by a purchase-table id and a count already bought.
 * Init loads the PurchaseItem and its prop records and fills in the icon, colour, name,
 * description, limit labels and price. Buying checks funds, sends the request and tracks purchases
 * against the limit. On success it opens the box award page and broadcasts a sell-out when the
 * limit is reached. A matching UI_SP_BuyGoods event triggers the purchase after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using System.Collections.Generic;

public class StoreBoxItem : WidgetBase
{
	#region Inspector Input
	[Header("----- Gift Info -----")]
	public Image itemIcon;
	public Image colorBg;
	public Label itemName;
	public Label itemDesc;

	[Header("----- Buy Info -----")]
	public GameObject timeLimitBuyObj;
	public GameObject saleLimitBuyObj;
	public Label timeBuyTip;
	public Label saleBuyTip;
	public Image priceIcon;
	public Label price;
	#endregion Inspector Input
	
	#region Member Definitions
	/// <summary>
	/// The purchase-table id, which is also compared with broadcast buy and sell-out ids.
	/// </summary>
	private int _goodsId;
	
	/// <summary>
	/// The count already bought; the remaining count shown is limit minus this.
	/// </summary>
	private int _boughtCount;
	
	private PurchaseItem _purchaseItem;
	
	/// <summary>
	/// Used only for its colour in the background tint.
	/// </summary>
	private Props       _props;
	
	private PropsRev    _propsRev;
	
	#endregion Member Definitions
	
	#region MonoBehaviour methods
	
	void Start()
	{
		AttachEvent();
	}

	#endregion
	
	#region frwk callbacks
	public override void Init(params object[] options)
	{
		_goodsId = (int)options[0];
		
		_boughtCount = (int)options[1];
		
		RefreshData();
		RefreshUI();
	}
	#endregion
	
	void OnDestroy()
	{
		DetachEvent();
	}
	
	#region user events
	
	public void BuyBtnClicked()
	{
		Buy();
	}
	
	public void ItemClicked()
	{
		FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGiftDetailPopPage", _goodsId);
	}
	
	#endregion
	
	#region private methods
	
	void RefreshData()
	{
		_purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
		
		_props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_purchaseItem.item1_id);
		_propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
	}
	
	void RefreshUI()
	{
		// The icon comes from the PurchaseItem's icon name, not from the prop.
		itemIcon.overrideSprite = ResUtil.GetPropIconByIconName(_purchaseItem.icon, false, false);
		itemName.Key = _purchaseItem.name;
		
		colorBg.color = ResUtil.GetColorByPropColor(_props.color);
		itemDesc.Key = _purchaseItem.desc;

		if (IsLimitBuyCount())
		{
			saleLimitBuyObj.SetActive(true);
			saleBuyTip.Text = string.Format("{0}\n{1}/{2}",                                            
			                                Localization.Instance.GetText("shop017"),                                            
			                                _purchaseItem.limit - _boughtCount,
			                                _purchaseItem.limit);
		}
		else
		{
			saleLimitBuyObj.SetActive(false);
		}

		if (IsLimitBuyTime())
		{
			timeLimitBuyObj.SetActive(true);
			timeBuyTip.Text = string.Format("{0}\n{1}", Localization.Instance.GetText("shop030"), 
			                                GetRemainTimeDesc(_purchaseItem.end));		     
		}
		else
		{
			timeLimitBuyObj.SetActive(false);
		}

		priceIcon.SetNativeSize();
		price.Text = string.Empty + _purchaseItem.price;
	}

	bool IsLimitBuyCount()
    {
        return !(_purchaseItem.limit == 0);
    }
	
	bool IsLimitBuyTime()
	{
		return !(_purchaseItem.end == 0);
	}
	
	string GetRemainTimeDesc(int since1970SecUtc)
	{
		// Picks the largest whole unit left: days, then hours, then minutes. Under a minute, or
		// past the end time, it gives an empty string.
		int remainSec = (int)(since1970SecUtc - TimeUtil.GetLocalTS()) ;
		
		int days = remainSec / TimeUtil.SecsInADay;
		if (days > 0)
		{
			return string.Format(Localization.Instance.GetText("shop031"), days);
		}
		int hours = remainSec / TimeUtil.SecsInHour;
		if (hours > 0)
		{
			return string.Format(Localization.Instance.GetText("shop032"), hours);
		}
		int minutes = remainSec / 60;
		if (minutes > 0)
		{
			return string.Format(Localization.Instance.GetText("shop033"), minutes);
		}
		return string.Empty;
	}

	/// <summary>
	/// 购买商品
	/// </summary>
	void Buy()
	{
		if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
		{
			FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
			return;
		}
		
		FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoods(_purchaseItem.id, false, 1,
		                                               (List<AwardData> awards) => 
		{
			if (IsLimitBuyCount())
			{
				_boughtCount++;
				// On the purchase that reaches the limit, the sell-out event is sent before the
				// award page opens, so the list can remove this entry.
				if (_boughtCount>= _purchaseItem.limit)
				{
					// sold out
					EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, _goodsId);
					// The fourth argument is false only when this purchase used up the limit, and
					// true in the other two paths.
					FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetBoxPopPage", _goodsId, awards, false, BoxType.PurchaseItem);
				}
				else
				{
					// Redrawing updates the remaining-count label before the award page opens.
					RefreshUI();
					FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetBoxPopPage", _goodsId, awards, true, BoxType.PurchaseItem);
				}
			}
			else
			{
				FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetBoxPopPage", _goodsId, awards, true, BoxType.PurchaseItem);
			}

		},
		                                               (int ec, string em) =>
		{

		});
	}


	#endregion
	
	#region event dispatcher
	
	
	void AttachEvent()
	{
		EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyGift);
	}
	
	void DetachEvent()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyGift);
	}
	
	private object[] OnBuyGift(bool hasCallback, object[] options)
	{
		int goodsId = (int)options[0];
		
		// Buy is called by name through Invoke 0.1 s later, so renaming Buy would silently stop
		// this path.
		if (goodsId == _goodsId)
		{
            // 调整为step过后再显示弹窗，避免黑屏
            Invoke("Buy", 0.1f);
		}
		
		return null;
	}
	#endregion
}
