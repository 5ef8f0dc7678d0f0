using System;
using System.Collections.Generic;
using System.Globalization;
using FrameWork;
using LitJson;
using Outset;

/// <summary>
/// Buys store goods (PurchaseItem) with the player's in-game currency (StoreManager).
/// </summary>
public class ShopPurchaseService
{
    private static ShopPurchaseService _instance = null;
    public static ShopPurchaseService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShopPurchaseService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Params: pid, id ("goodsId=count"), Type (the coin type; PurchaseType.VIPBUY is a gift and
    /// costs nothing), discount (optional factor on the price; "0" is free). The price is
    /// PurchaseItem.price (times its discount when set) times count, in the item's price_type
    /// currency. Items with a limit keep their bought count in player_puchase_limit_record (per
    /// day for daily sales). succ gets the credited awards as an array of {id, count, rev}.
    /// Errors: 1001 unknown goods, 1005 not enough money, 1007 over the limit.
    /// </summary>
    public void shopPurchase(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData re = new JsonData();
        ServiceUtil util = ServiceUtil.Instance;
        int pid = util.IntParam(requestParam, "pid", -1);
        string idText;
        requestParam.TryGetValue("id", out idText);
        string[] idParts = (idText ?? string.Empty).Split('=');
        int goodsId;
        int count;
        if (idParts.Length != 2 || !int.TryParse(idParts[0], out goodsId) || !int.TryParse(idParts[1], out count) || count <= 0)
        {
            re["ec"] = (int)Code.ARG_ERROR;
            util.Finish(re, succ, fail);
            return;
        }
        T_Player player = DAO<T_Player>.GetInfoWithSqlPrepare("select * from player where id = ?", pid);
        T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithSqlPrepare("select * from player_money where player_id = ?", pid);
        if (player == null || money == null)
        {
            re["ec"] = 2;
            util.Finish(re, succ, fail);
            return;
        }
        PurchaseItem item = DAO<PurchaseItem>.GetById(goodsId);
        if (item == null)
        {
            re["ec"] = 1001;
            util.Finish(re, succ, fail);
            return;
        }

        // Price
        float factor = item.discount != 0 ? item.discount : 1f;
        string discountText;
        float discount;
        if (requestParam.TryGetValue("discount", out discountText) && float.TryParse(discountText, NumberStyles.Float, CultureInfo.InvariantCulture, out discount))
        {
            factor *= discount;
        }
        if (util.IntParam(requestParam, "Type") == (int)PurchaseType.VIPBUY)
        {
            factor = 0f;
        }
        int cost = (int)(item.price * factor * count);
        if (cost > 0 && !Pay(money, (PriceType)item.price_type, cost))
        {
            re["ec"] = 1005;
            util.Finish(re, succ, fail);
            return;
        }

        // Limit
        T_PlayerPuchaseLimitRecord record = null;
        if (item.limit > 0)
        {
            record = GetRecord(pid, item);
            if (record.Count + count > item.limit)
            {
                re["ec"] = 1007;
                util.Finish(re, succ, fail);
                return;
            }
            record.Count += count;
        }

        // Goods: a pack gives its item slots, anything else is itself
        List<AwardData> awards = Singleton<StoreManager>.Instance.GetAwardsByGiftPackId(goodsId);
        if (awards.Count == 0)
        {
            AwardData self = new AwardData();
            self.id = goodsId;
            self.count = 1;
            self.rev = item.item1_rev_id;
            awards.Add(self);
        }
        Dictionary<string, T_PlayerConsumable> cons = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerWeapon> weapons = new Dictionary<string, T_PlayerWeapon>();
        JsonData awardsJson = new JsonData();
        awardsJson.SetJsonType(JsonType.Array);
        for (int i = 0; i < awards.Count; i++)
        {
            awards[i].count *= count;
            util.addItem(player, money, cons, null, null, weapons, new int[] { awards[i].id, awards[i].count, awards[i].rev }, pid, null, null, null, null, null);
            JsonData a = new JsonData();
            a["id"] = awards[i].id;
            a["count"] = awards[i].count;
            a["rev"] = awards[i].rev;
            awardsJson.Add(a);
        }

        re["ec"] = (int)Code.OK;
        JsonData sync = util.getItemInfoSyncMap(null, money, cons, null, null, weapons, null, null, null, null, null);
        if (record != null)
        {
            util.AddToSync(sync, Constant.tbl_player_purchaseLimit_record, record);
        }
        re["sync"] = sync;
        util.Finish(re, data =>
        {
            if (succ != null)
            {
                succ(awardsJson);
            }
        }, fail);
    }

    /// <summary>
    /// Takes cost from the currency of the price type; false when the balance is short.
    /// </summary>
    private bool Pay(T_PlayerMoney money, PriceType type, int cost)
    {
        switch (type)
        {
            case PriceType.Gold:
                if (money.Gold < cost)
                {
                    return false;
                }
                money.Gold -= cost;
                return true;
            case PriceType.Diamond:
                if (money.Diamond < cost)
                {
                    return false;
                }
                money.Diamond -= cost;
                return true;
            case PriceType.PKCoin:
                if (money.Pvp_gold < cost)
                {
                    return false;
                }
                money.Pvp_gold -= cost;
                return true;
            case PriceType.ChlgCoin:
                if (money.Clg_gold < cost)
                {
                    return false;
                }
                money.Clg_gold -= cost;
                return true;
        }
        return false;
    }

    /// <summary>
    /// The player's bought count of an item; a daily sale counts only today's purchases.
    /// </summary>
    public static T_PlayerPuchaseLimitRecord GetRecord(int pid, PurchaseItem item)
    {
        int today = TimeUtil.GetDayOfYear();
        T_PlayerPuchaseLimitRecord record = DAO<T_PlayerPuchaseLimitRecord>.GetInfoWithSqlPrepare("select * from player_puchase_limit_record where player_id = ? and item_id = ?", pid, item.id);
        if (record == null)
        {
            record = new T_PlayerPuchaseLimitRecord();
            record.Player_id = pid;
            record.Item_id = item.id;
        }
        else if (item.shop_type == (int)SubStoreType.DailySale && record.Day != today)
        {
            record.Count = 0;
        }
        record.Day = today;
        return record;
    }
}
