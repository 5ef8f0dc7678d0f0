/*
 * Credits the gold and diamonds of a purchase pack to a player's money row and reports the result
 * through DataManager.handleData. dBuy checks the request, confirms the player exists and reads
 * the pack from the Recharge table. It then updates the money row in memory and hands it on as a
 * sync map built by getDiamondInfoSyncMap. Each failure sends its error code through the same succ
 * callback.
 */
using LitJson;
using System;
using System.Collections.Generic;

using FrameWork;
using Outset;
using SDK;
/// <summary>
/// 钻石购买
/// </summary>

public class DBuyService
{
    //Init _instance
    private static DBuyService _instance = null;
    //Create _instance
    public static DBuyService Instance
    {

        get
        {
            if (_instance == null)
            {
                _instance = new DBuyService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Credits the gold and diamonds of the Recharge row whose id is gp. playerId and isFirstTime
    /// must be numeric strings, because Convert.ToInt32 throws on anything else. isFirstTime 1
    /// doubles the credited amounts.
    /// </summary>
    public void dBuy(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData returnjdata = new JsonData();
        string id;
       requestParam.TryGetValue("gp", out id);
        string playerId;
        requestParam.TryGetValue("playerId", out playerId);

        string isFirstTime;
        requestParam.TryGetValue("isFirstTime", out isFirstTime);
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(playerId) || string.IsNullOrEmpty(isFirstTime))
        {
            returnjdata["ec"] = (int)Code.ARG_ERROR;
            DataManager.Instance.handleData(returnjdata, true, false, succ);
            return;
        }
        // The player row is matched on id with this integer. The money row below is matched on
        // player_id with the original string.
        int intPlayerId = Convert.ToInt32(playerId);
        T_Player p = DAO<T_Player>.GetInfoWithCondition(Constant.tbl_player, "id", intPlayerId);
        if (p == null)
        {
            returnjdata["ec"] = (int)Code.DB_ERROR;
            DataManager.Instance.handleData(returnjdata, true, false, succ);
            return;
        }
        else
        {
            Recharge data = null;
            int rechargeId;
            // Only a parsed integer enters the query text. A non-numeric gp skips the query and
            // ends in PARAM_ERROR1101, the same as an unknown id.
            if (int.TryParse(id, out rechargeId))
            {
                data = DAO<Recharge>.GetInfoWithSql("select * from Recharge where id = " + rechargeId);
            }
            if (data == null)
            {
                returnjdata["ec"] = (int)Code.PARAM_ERROR1101;
                DataManager.Instance.handleData(returnjdata, true, false, succ);
                return;
            }
            // Gold passes through StaticVoidCtrl.MaxChapterAwardInt, while diamonds are used as
            // stored.
            int gold = StaticVoidCtrl.MaxChapterAwardInt(data.gold);
            int diamond = data.diamond;
            int intIsFirstTime = Convert.ToInt32(isFirstTime);
            T_PlayerMoney pm = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", playerId);
            if (pm == null)
            {
                returnjdata["ec"] = (int)Code.DB_ERROR;
                DataManager.Instance.handleData(returnjdata, true, false, succ);
                return;
            }
            // a sku's first purchase is credited twice over
            pm.Diamond = pm.Diamond + diamond * (intIsFirstTime == 1 ? 2 : 1);
            // Any isFirstTime other than 1 credits once. With 100 gold from the pack, 1 adds 200,
            // while 0 or 2 adds 100.
            pm.Gold = pm.Gold + gold * (intIsFirstTime == 1 ? 2 : 1);

            returnjdata["ec"] = (int)Code.OK;
            JsonData returnObject = new JsonData();
            
            var sync = getDiamondInfoSyncMap(pm);

            

            returnjdata["sync"] = sync;
            // Only this success path hides the wait view; the error returns above leave it as it
            // was.
            HudManager.Instance.HideWaitView();
            DataManager.Instance.handleData(returnjdata, true, false, succ);
        }
    }
    /// <summary>
    /// 兵刃商城
    /// </summary>
    /// <param name="pme"></param>
    /// <returns></returns>
    public JsonData getDiamondInfoSyncMap(T_PlayerMoney pme)
    {
        // Same {"update":[{"tbl","data"}]} shape as CustomAddG.GetSyncMap, holding only the money
        // row.
        JsonData data = new JsonData();
        JsonData _member = new JsonData();

        JsonData jd = new JsonData();
        jd["tbl"] = (Constant.tbl_player_money);
        jd["data"] = pme.ToString();
        _member.Add(jd);

        data["update"] = _member;
        return data;
    }

}
