/*
 * One gift-pack tile in the store, showing the pack's icon, name, rarity colour, price, discount
 * label, remaining purchases and time left, and buying it. Init takes the goods id and how many
 * times the pack was already bought; RefreshData then resolves the purchase row and its first
 * granted prop. A purchase goes through the store manager after a money check. On success, a
 * capped pack counts the purchase and, once it reaches its limit, broadcasts sold-out so the list
 * can drop the tile. The tile also listens for the buy event sent by the gift detail page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Outset;
using Random = UnityEngine.Random;

public class StoreGiftItem : WidgetBase
{
    [Header("----- Gift Info -----")]
    public Image itemIcon;
    public Image colorBg;
    public Label itemName;
    public Label DiscountText;
    [Header("----- Buy Info -----")]
    public GameObject timeLimitBuyObj;
    public GameObject saleLimitBuyObj;
    public Label timeBuyTip;
    public Label saleBuyTip;
    public Image priceIcon;
    public Label price;

    private int _goodsId;
    private int _boughtCount;
    private PurchaseItem _purchaseItem;
    private Props _props;
    private PropsRev _propsRev;

    /// <summary>
    /// The handler is registered in Start and removed in OnDestroy, so the tile hears buy events
    /// for its whole life, even while inactive.
    /// </summary>
    private void Start()
    {
        AttachEvent();
    }

    private void OnDestroy()
    {
        DetachEvent();
    }

    public override void Init(params System.Object[] options)
    {
        // options[1] is the bought count for this goods id. It drives both the remaining-purchase
        // text and the sold-out check.
        _goodsId = (int)options[0];
        _boughtCount = (int)options[1];
        RefreshData();
        RefreshUI();
    }

    public void BuyBtnClicked()
    {
        Buy();
    }

    public void ItemClicked()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGiftDetailPopPage", _goodsId);
    }

    private void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        //给予的道具
        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(_purchaseItem.item1_id);
        _propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
    }

    private void RefreshUI()
    {
        itemIcon.overrideSprite = ResUtil.GetPropIconByIconName(_purchaseItem.icon, false, false);
        itemName.Key = _purchaseItem.name;
        colorBg.color = ResUtil.GetColorByPropColor(_props.color);

        if (IsLimitBuyCount())
        {
            // Shows remaining over total under the localized heading. For example, a limit of 5
            // with 2 bought gives "3/5".
            saleBuyTip.Text = string.Format("{0}\n{1}/{2}", 
                Localization.Instance.GetText("shop017"), 
                _purchaseItem.limit - _boughtCount,
                _purchaseItem.limit);
        }
        else
        {

        }
        if (IsLimitBuyTime())
        {
            timeLimitBuyObj.SetActive(true);
            timeBuyTip.Text = string.Format("{0}\n{1}", Localization.Instance.GetText("shop030"), GetRemainTimeDesc(_purchaseItem.end));
        }
        else
        {
            timeLimitBuyObj.SetActive(false);
        }

        price.Text = string.Empty + _purchaseItem.price;

        // A discount of 0 hides the label. Any other value is multiplied by the price to build the
        // text.
        if (_purchaseItem.discount != 0)
        {
            DiscountText.Text = (_purchaseItem.discount * _purchaseItem.price).ToString() + "% OFF";
        }
        else
        {
            DiscountText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A limit of 0 means the pack has no purchase cap.
    /// </summary>
    private bool IsLimitBuyCount()
    {
        return _purchaseItem.limit != 0;
    }

    /// <summary>
    /// An end time of 0 means no time limit; otherwise end is passed on as seconds since 1970 UTC.
    /// </summary>
    private bool IsLimitBuyTime()
    {
        return _purchaseItem.end != 0;
    }

    /// <summary>
    /// Picks the largest whole unit left, truncating. For example, 90000 s gives 1 day, 7200 s
    /// gives 2 hours and 150 s gives 2 minutes. Under a minute, or an end time already past, gives
    /// an empty string.
    /// </summary>
    private string GetRemainTimeDesc(int since1970SecUtc)
    {
        var countSec = (int)(since1970SecUtc - TimeUtil.GetLocalTS());
        var countDay = countSec / TimeUtil.SecsInADay;
        if (countDay > 0)
        {
            return string.Format(Localization.Instance.GetText("shop031"), countDay);
        }
        var countHour = countSec / TimeUtil.SecsInHour;
        if (countHour > 0)
        {
            return string.Format(Localization.Instance.GetText("shop032"), countHour);
        }
        var countMin = countSec / TimeUtil.SecsInMin;
        if (countMin > 0)
        {
            return string.Format(Localization.Instance.GetText("shop033"), countMin);
        }
        return string.Empty;
    }

    private void Buy()
    {
        var isMoneyEnough = FrameWork.Singleton<StoreManager>.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id);
        if (isMoneyEnough == false)
        {
            FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            return;
        }
        // The third argument 1 buys one unit. The result popup receives the goods id and whether
        // the pack can still be bought.
        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoods(_purchaseItem.id, false, 1, (awards) =>
        {
            if (IsLimitBuyCount())
            {
                // The purchase is counted locally so the tile reacts at once without reloading the
                // list. For example, with a limit of 3, the third purchase sends sold-out.
                _boughtCount++;
                if (_boughtCount >= _purchaseItem.limit)
                {
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, _goodsId);
                    FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetGiftPackPopPage", _goodsId, false);
                }
                else
                {
                    RefreshUI();
                    FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetGiftPackPopPage", _goodsId, true);
                }
            }
            else
            {
                FrameWork.Singleton<PageManager>.Instance.PopPage("StoreGetGiftPackPopPage", _goodsId, true);
            }
        }, (errorCode, errorMessage) =>
        {
        });
    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyGift);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyGift);
    }

    /// <summary>
    /// Every live tile receives this broadcast, but only the one whose goods id matches buys. That
    /// runs the same money check and request as pressing the tile's own button.
    /// </summary>
    private object[] OnBuyGift(bool hasCallback, object[] options)
    {
        var goodsId = (int)options[0];
        if (goodsId == _goodsId)
        {
            Buy();
        }
        return null;
    }
}
