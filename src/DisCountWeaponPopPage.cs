/*
 * Sells one fixed store entry, loaded by id in Init. ClickBuy branches on the entry's price_type:
 * types 3 and 4 request a single purchase and only refresh money on success. Types 1 and 2 check a
 * local purchase limit, buy _buyingCount units, count the purchase, open the weapon reward popup,
 * persist a flag in PlayerPrefs, broadcast an event and close the page. When funds are short,
 * either branch opens the not-enough-money view for that price type.
 */
using UnityEngine;
using Outset;

public class DisCountWeaponPopPage : PopPageBase 
{
    private PurchaseItem _purchaseItem;
    /// <summary>
    /// Purchase counters live only on this instance, so they restart at 0 whenever the page is
    /// created.
    /// </summary>
    private int _boughtCount;
    private int _buyingCount;
    public DisCountWeaponPopPage()
    {

    }

    public override void Init(params object[] options)
    {
        // _purchaseItem must be loaded before ClickBuy runs, since every branch there reads its
        // fields.
        RefreshData();
        base.Init(options);
    }

    void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(70002);
    }

    public void ClickBuy()
    {
        if (_purchaseItem.price_type == 3 || _purchaseItem.price_type == 4)
        {
            if (FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
            {
                FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoods(_purchaseItem.id, false, 1, (awards) =>
                {
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, _purchaseItem.id);
                }, (ec, em) =>
                {

                });
                Debug.Log("ShopClick===================");
            }
            else
            {
                FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            }
            // Returning here keeps the 1/2 branch below from also running for the same click.
            return;
        }

        if (_purchaseItem.price_type == 1 || _purchaseItem.price_type == 2)
        {
            if (FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
            {

                if (_purchaseItem.limit != 0 && _boughtCount > _purchaseItem.limit)
                {
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, 70002);
                    return;
                }
                // _buyingCount starts at 0 and is raised to 1 on the first click, so the request
                // asks for at least one unit; later clicks reuse the same count.
                if (_buyingCount == 0)
                {
                    _buyingCount++;
                }
                FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, 1, (awards) =>
                {
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, 70002);
                    // Only a nonzero limit is tracked; once the local count reaches it, e.g. limit
                    // 1 after one purchase, the sold-out event is sent.
                    if (IsLimitBuyCount() == true)
                    {
                        _boughtCount++;
                        if (_boughtCount >= _purchaseItem.limit)
                        {
                            EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, 70002);
                        }
                    }
                    FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetWeaponPopPage", _purchaseItem.item1_id, _purchaseItem.item1_rev_id);
                    // PlayerPrefs keeps this flag across sessions, and the event lets listeners
                    // outside this page react after it closes.
                    PlayerPrefs.SetInt("isDiscountWeapon", 1);
                    EventDispatcher.SendEvent("DiscountWeaponBtn");
                    // Close runs only inside the success callback, so the page stays open when the
                    // purchase fails.
                    Close();
                }, (ec, em) =>
                {

                });
            }
            else
            {
                FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            }
        }
    }

    bool IsLimitBuyCount()
    {
        return _purchaseItem.limit != 0;
    }
}
