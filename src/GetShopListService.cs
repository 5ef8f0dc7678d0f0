/*
 * Lists one store sub-tab's goods. It loads every PurchaseItem row, keeps those whose shop_type
 * equals stype and sorts them by order. It then pairs each item's id with the number of times the
 * player has bought it. The ec goes to util.Finish, but the success callback receives only the
 * array.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;

/// <summary>
/// Lists the goods of a store tab (StoreManager.ReqShopGoodsList).
/// </summary>
public class GetShopListService
{
    private static GetShopListService _instance = null;
    public static GetShopListService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GetShopListService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Params: pid, type (StoreType), stype (SubStoreType = PurchaseItem.shop_type). succ gets an
    /// array of [goods id, bought count] in the items' order.
    /// </summary>
    public void shopList(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData re = new JsonData();
        ServiceUtil util = ServiceUtil.Instance;
        int pid = util.IntParam(requestParam, "pid", -1);
        int stype = util.IntParam(requestParam, "stype", -1);
        List<PurchaseItem> items = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
        // A null item list is reported as DB_ERROR, while an empty list simply yields an empty
        // array.
        if (items == null)
        {
            re["ec"] = (int)Code.DB_ERROR;
            util.Finish(re, succ, fail);
            return;
        }
        // A missing stype becomes -1, which keeps only rows whose shop_type is -1.
        items = items.FindAll(p => p.shop_type == stype);
        // List.Sort is not stable, so items with equal order values may come out in any order.
        items.Sort((a, b) => a.order.CompareTo(b.order));

        JsonData list = new JsonData();
        list.SetJsonType(JsonType.Array);
        for (int i = 0; i < items.Count; i++)
        {
            // Purchase records are read only for limited items. For example, an item with limit 3
            // and two records yields [id, 2], and an item with limit 0 yields [id, 0] without a
            // lookup.
            int bought = items[i].limit > 0 ? ShopPurchaseService.GetRecord(pid, items[i]).Count : 0;
            JsonData entry = new JsonData();
            entry.Add(items[i].id);
            entry.Add(bought);
            list.Add(entry);
        }
        re["ec"] = (int)Code.OK;
        // The reply with its ec goes to Finish, but the wrapper ignores the data Finish passes and
        // hands succ the goods array instead.
        util.Finish(re, data =>
        {
            if (succ != null)
            {
                succ(list);
            }
        }, fail);
    }
}
