/*
 * Shows one consumable goods entry with its icon, name and price, loaded from the purchase table
 * for the id passed to Init. The buy button checks funds and sends a single purchase request. Its
 * success and failure callbacks do nothing, so this view does not change after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using System.Collections.Generic;

public class StoreConsumableItem : WidgetBase
{
	#region Inspector Input
	public Image itemIcon;
	public Label itemName;
	public Image priceIcon;
	public Label price;
	#endregion Inspector Input
	
	#region Member Definitions
	private int _goodsId;
	
	private int _boughtCount;
	
	private PurchaseItem _purchaseItem;
	
	private Props       _props;
	
	#endregion Member Definitions
	
	#region frwk callbacks
	public override void Init(params object[] options)
	{
		// options[0] is the goods id and options[1] the bought count; both must be boxed ints.
		_goodsId = (int)options[0];
		
		_boughtCount = (int)options[1];
		
		RefreshData();
		RefreshUI();
	}
	
	#endregion
	
	#region user events
	
	public void BuyBtnClicked()
	{
		// If funds are short, the not-enough-money view for this item's price type opens and no
		// request is sent.
		if (!FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
		{
			FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
			return;
		}
		
		FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoods(_purchaseItem.id, false, 1,
		                                               (List<AwardData> awards) => 
		{

		},
		                                               (int ec, string em) =>
		{

		});
	}
	
	public void ItemClicked()
	{
	}
	
	#endregion
	
	#region private methods
	
	void RefreshData()
	{
		_purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
		
		_props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_purchaseItem.item1_id);
	}
	
	void RefreshUI()
	{
		// The icon comes from the prop id item1_id, not from the PurchaseItem's icon name.
		itemIcon.overrideSprite = FrameWork.Singleton<StorageManager>.Instance.GetPropIconByPropId(_purchaseItem.item1_id);
		itemName.Key = _purchaseItem.name;
		price.Text = string.Empty + _purchaseItem.price;
	}
	#endregion
}
