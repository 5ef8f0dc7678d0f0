/*
 * Fills a store entry from a PurchaseItem by setting the name, price text and id, and hides the
 * limit marker; buy completion does nothing.
 */
using UnityEngine;
using LitJson;
using Outset;
using UnityEngine.UI;

public class AideItem : StoreItem
{
    public override void Init(SqlDataBase sdb)
    {
        PurchaseItem purchase = sdb as PurchaseItem;
        _name.text = purchase.name;
        _currencyCount.text = purchase.price.ToString();
        _limitObject.SetActive(false);
        _itemID = purchase.id;
    }

    public override void OnBuyDone(JsonData jd)
    {
     
    }
}
