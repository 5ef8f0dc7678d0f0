/*
 * Shows one daily-sale goods entry. Init takes a goods id and a bought count, loads the purchase
 * record and its first item's props, then fills in the icon, name, color, price and
 * remaining-purchases tip. Buying checks the limit and the player's money, then asks StoreManager
 * to purchase one unit. On success it raises the money refresh event and, when the count reaches
 * the limit, the sold-out event that the daily list page listens for. Each instance also listens
 * for a daily-goods refresh event and counts one more purchase when the event carries its own
 * goods id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Outset;

public class StoreDailyItem : WidgetBase
{
    [Header("----- Daily Info -----")]
    public Image _itemIcon;
    public Image _weaponIcon;
    public Image _itemSign;
    public Label _itemName;
    public Image colorBg;

    [Header("----- Buy Info -----")]
    public GameObject saleLimitBuyObj;
    public Label saleBuyTip;
    public Image priceIcon;
    public Label price;

    private int _goodsId;
    private int _boughtCount;

    private PurchaseItem _purchaseItem;
    private Outset.Props _props;
    private PropsRev _propsRev;

    private void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so the item hears refresh events for its
        // whole lifetime, even while inactive.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_DailyGoodsRefresh, DailyGoodsRefresh);
    }

    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_DailyGoodsRefresh, DailyGoodsRefresh);
    }

    private object[] DailyGoodsRefresh(bool needCallBack, object[] options)
    {
        // options[0] must be a boxed int goods id; events for other goods are ignored.
        int goodsId = (int)options[0];
        if (goodsId == _goodsId)
        {
            SetBuyCount();
        }
        return null;
    }

    public override void Init(params object[] options)
    {
        // Options are the goods id and then the count already bought, both boxed ints. RefreshData
        // must run before RefreshUI, which reads the records it loads.
        _goodsId = (int)options[0];
        _boughtCount = (int)options[1];

        RefreshData();
        RefreshUI();
    }

    public void SetBuyCount()
    {
        // Adds one purchase and redraws the tip; the count is not compared with the limit here.
        _boughtCount++;
        if (saleLimitBuyObj != null)
        {
            // A limit of 0 hides the tip. Otherwise the tip shows remaining over limit under the
            // shop017 text: with a limit of 3 and 1 bought it reads "2/3".
            if (_purchaseItem.limit != 0)
            {
                saleLimitBuyObj.SetActive(true);
                saleBuyTip.Text = string.Format("{0}\n{1}/{2}",
                    Localization.Instance.GetText("shop017"), _purchaseItem.limit - _boughtCount, _purchaseItem.limit);
            }
            else
            {
                saleLimitBuyObj.SetActive(false);
            }
        }
    }

    public void BuyBtnClicked()
    {
        // Stops once the bought count equals the limit.
        if (_boughtCount == _purchaseItem.limit)
        {
            return;
        }

        if (!StoreManager.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
        {
            StoreManager.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
            return;
        }

        // Buys a quantity of 1; the failure callback does nothing.
        StoreManager.Instance.ReqPurchaseGoods(_purchaseItem.id, false, 1, (List<AwardData> awards) =>
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, _goodsId);
            // update tab UI
            _boughtCount++;
            // Reaching the limit sends the sold-out event, which StoreDailySubPage handles by
            // destroying this item.
            if (_boughtCount == _purchaseItem.limit)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_DailyGoodsEmpty, _goodsId);
            }
            if (saleLimitBuyObj != null)
            {
                if (_purchaseItem.limit != 0)
                {
                    saleLimitBuyObj.SetActive(true);
                    saleBuyTip.Text = string.Format("{0}\n{1}/{2}",
                        Localization.Instance.GetText("shop017"), _purchaseItem.limit - _boughtCount, _purchaseItem.limit);
                }
                else
                {
                    saleLimitBuyObj.SetActive(false);
                }
            }
        }, (ec, em) =>
        {
        }
        );
    }

    private void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        // Only the purchase record's first item drives the icon and color.
        _props = StorageManager.Instance.GetProps(_purchaseItem.item1_id);
        _propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
    }

    private void RefreshUI()
    {
        _itemName.Key = _purchaseItem.name;
        // Props type 4 shows the weapon icon and sign, loading the sprite by icon name; other
        // types show the plain item icon, looked up by props id.
        if (_props.type == 4) // weapon icon
        {
            _weaponIcon.gameObject.SetActive(true);
            _itemSign.gameObject.SetActive(true);
            _itemIcon.gameObject.SetActive(false);
            _weaponIcon.overrideSprite = ResUtil.GetPropIconByIconName(_props.icon, true);
            colorBg.color = ResUtil.GetColorByPropColor(_props.color);
        }
        else // prop icon
        {
            _weaponIcon.gameObject.SetActive(false);
            _itemSign.gameObject.SetActive(false);
            _itemIcon.gameObject.SetActive(true);
            _itemIcon.overrideSprite = StorageManager.Instance.GetPropIconByPropId(_props.id);
            colorBg.color = ResUtil.GetColorByPropColor(_props.color);
        }

        if (saleLimitBuyObj != null)
        {
            if (_purchaseItem.limit != 0)
            {
                saleLimitBuyObj.SetActive(true);
                saleBuyTip.Text = string.Format("{0}\n{1}/{2}", 
                    Localization.Instance.GetText("shop017"), _purchaseItem.limit - _boughtCount, _purchaseItem.limit);
            }
            else
            {
                saleLimitBuyObj.SetActive(false);
            }
        }
        // Shows the raw price number; priceIcon is not changed here.
        price.Text = string.Empty + _purchaseItem.price;
    }

    public void OnClickDetails()
    {
        PageManager.Instance.PopPage("BuyDaillyPopPage", _goodsId, _boughtCount);
    }
}
