using System;
using System.Collections.Generic;
using LitJson;
using Outset;

/// <summary>
/// Credits a gift pack (promotion) after it was paid: the caller pays first (billing callback or
/// a negative "diamond" for packs priced in diamonds), this applies the contents.
/// </summary>
public class PromotionService
{
    private static PromotionService _instance = null;
    public static PromotionService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PromotionService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Params: playerId, diamond, gold (either may be negative, a price), weapon (a weapon id; 0 or
    /// missing for none), prop (a LootItem package id; each of its items is given a random count
    /// from min to max). A price the player cannot pay is refused with ec 1005.
    /// </summary>
    public void PromotionPurchase(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData re = new JsonData();
        ServiceUtil util = ServiceUtil.Instance;
        int pid = util.IntParam(requestParam, "playerId", -1);
        if (pid < 0)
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
        int diamond = util.IntParam(requestParam, "diamond");
        int gold = util.IntParam(requestParam, "gold");
        if (money.Diamond + diamond < 0 || money.Gold + gold < 0)
        {
            re["ec"] = 1005;
            util.Finish(re, succ, fail);
            return;
        }

        Dictionary<string, T_PlayerConsumable> cons = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerWeapon> weapons = new Dictionary<string, T_PlayerWeapon>();
        List<int[]> awards = new List<int[]>();
        awards.Add(new int[] { ServiceUtil.GOLD_ID, gold, 0 });
        awards.Add(new int[] { ServiceUtil.DIAMOND_ID, diamond, 0 });
        int weapon = util.IntParam(requestParam, "weapon");
        if (weapon > 0)
        {
            awards.Add(new int[] { weapon, 1, 0 });
        }
        int prop = util.IntParam(requestParam, "prop");
        if (prop > 0)
        {
            List<LootItem> items = DAO<LootItem>.GetAllInfos("LootItem");
            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].pkg_id == prop)
                    {
                        awards.Add(new int[] { items[i].item_id, UnityEngine.Random.Range(items[i].min, items[i].max), items[i].item_rev_id });
                    }
                }
            }
        }
        for (int i = 0; i < awards.Count; i++)
        {
            util.addItem(player, money, cons, null, null, weapons, awards[i], pid, null, null, null, null, null);
        }

        re["ec"] = (int)Code.OK;
        re["sync"] = util.getItemInfoSyncMap(null, money, cons, null, null, weapons, null, null, null, null, null);
        util.Finish(re, succ, fail);
    }
}
