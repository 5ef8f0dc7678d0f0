/*
 * Shows one fragment goods entry and buys it. Init loads the purchase record by id and fills the
 * icon, name, price and color bar from its first item. Buy checks the player's money, requests one
 * unit and raises the money refresh event on success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

using Outset;

public class StoreFragmentItem : WidgetBase
{
    public Image _weaponIcon;
    public Label _name;
    public Text _price;
    public Image _priceIcon;
    public PropColorBgWidget _colorBar;

    protected PurchaseItem _purchaseItem;
    protected Props _props;

    public override void Init(params object[] options)
    {
        // options[0] must be a boxed int purchase id.
        _purchaseItem = DAO<PurchaseItem>.GetById((int)options[0]);
        _weaponIcon.sprite = StorageManager.Instance.GetPropIconByPropId(_purchaseItem.item1_id);
        _props = StorageManager.Instance.GetProps(_purchaseItem.item1_id);
        _name.Key = _purchaseItem.name;
        _price.text = _purchaseItem.price.ToString();
        _colorBar.SetColor((PropColor)_props.color);
    }

    public void Buy()
    {
        var craftItem = _purchaseItem;
        if (!StoreManager.Instance.IsMoneyEnoughToPurchase(craftItem.id))
        {
            StoreManager.Instance.PopNotEnoughMoneyView((PriceType)craftItem.price_type);
            return;
        }

        StoreManager.Instance.ReqPurchaseGoods(craftItem.id, false, 1, (List<AwardData> awards) =>
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, _purchaseItem.id);
        },
        (int ec, string em) =>
        {
        }
        );
    }

    public void OnClickDetails()
    {
        // Passes the purchase id and its limit to the detail popup.
        PageManager.Instance.PopPage("BuyDaillyPopPage", _purchaseItem.id, _purchaseItem.limit);
    }
}
