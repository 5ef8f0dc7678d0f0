using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;
using UnityEngine;

/// <summary>
/// Fills the player's energy for diamonds (PopTiliPage).
/// </summary>
public class EpBuyService
{
    private static EpBuyService _instance = null;
    public static EpBuyService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EpBuyService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Params: pid, IsFirst ("True" on the first purchase, which costs 5 diamonds instead of the
    /// FullEp static value). Refused with ec 1005 when the diamonds do not cover the price and
    /// with 1006 when energy is already full. The first purchase clears the PlayerPrefs flag
    /// "IsFirstBuyEP" that PopTiliPage prices by.
    /// </summary>
    public void EpBuy(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData re = new JsonData();
        ServiceUtil util = ServiceUtil.Instance;
        int pid = util.IntParam(requestParam, "pid", -1);
        T_Player player = DAO<T_Player>.GetInfoWithSqlPrepare("select * from player where id = ?", pid);
        T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithSqlPrepare("select * from player_money where player_id = ?", pid);
        if (player == null || money == null)
        {
            re["ec"] = 2;
            util.Finish(re, succ, fail);
            return;
        }
        string isFirstText;
        requestParam.TryGetValue("IsFirst", out isFirstText);
        bool isFirst = string.Equals(isFirstText, "True", StringComparison.OrdinalIgnoreCase);
        int price = isFirst ? 5 : (int)Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.FullEp);
        int before = player.ep;
        if (money.Diamond < price)
        {
            re["ec"] = 1005;
            util.Finish(re, succ, fail);
            return;
        }
        if (player.addEPByDaimond() <= before)
        {
            re["ec"] = 1006;
            util.Finish(re, succ, fail);
            return;
        }
        money.Diamond -= price;

        re["ec"] = (int)Code.OK;
        JsonData sync = util.SyncMap(Constant.tbl_player, player);
        util.AddToSync(sync, Constant.tbl_player_money, money);
        re["sync"] = sync;
        util.Finish(re, data =>
        {
            if (isFirst)
            {
                PlayerPrefs.SetFloat("IsFirstBuyEP", 1f);
            }
            if (succ != null)
            {
                succ(data);
            }
        }, fail);
    }
}
