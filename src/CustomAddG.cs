/*
 * Adds a gold or diamond amount to a player's money row and reports the outcome to
 * DataManager.handleData. The report is a response-shaped JsonData with ec and, on success, a sync
 * map naming the changed row. CustomAdd reads playerId, Money and MoneyType from the request,
 * GetSyncMap packs the updated row, and AddMoney is a separate gold and gem pair.
 */
using LitJson;
using System;
using System.Collections.Generic;

using FrameWork;
using Outset;

/// <summary>
///自定义Vip配置的金币钻石
/// </summary>
public class CustomAddG
{

    //Init _instance
    private static CustomAddG _instance = null;

    public static CustomAddG Instance
    {

        get
        {
            if (_instance == null)
            {
                _instance = new CustomAddG();
            }
            return _instance;
        }
    }
    public void CustomAdd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData returnjdata = new JsonData();
        string playerId;
        requestParam.TryGetValue("playerId", out playerId);
        string money;
        requestParam.TryGetValue("Money", out money);
        string moneyType;
        requestParam.TryGetValue("MoneyType", out moneyType);
        // Missing keys leave the out strings null, which IsNullOrEmpty catches, so the ARG_ERROR
        // result goes out through succ.
        if (string.IsNullOrEmpty(playerId) || string.IsNullOrEmpty(money) ||string.IsNullOrEmpty(moneyType))
        {
            returnjdata["ec"] = (int)Code.ARG_ERROR;
            DataManager.Instance.handleData(returnjdata, true, false, succ);
            return;
        }
        // Convert.ToInt32 throws for non-numeric text such as "10g", and a negative amount
        // subtracts.
        int intMoney = Convert.ToInt32(money);
        T_PlayerMoney pm = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", playerId);
        if (pm == null)
        {
            returnjdata["ec"] = (int)Code.DB_ERROR;
            DataManager.Instance.handleData(returnjdata, true, false, succ);
            return;
        }

        else
        {
            // Any other MoneyType, such as "gem", leaves the row unchanged yet still reports OK
            // with the row in sync.
            if (moneyType == "gold")
            {
                pm.Gold += intMoney;
            }
            else if (moneyType == "diamond")
            {
                pm.Diamond += intMoney;
            }
            returnjdata["ec"] = (int)Code.OK;
            JsonData returnObject = new JsonData();

            // The row is only changed in memory here; the new totals reach handleData inside sync.
            var sync = GetSyncMap(pm);

            returnjdata["sync"] = sync;
            DataManager.Instance.handleData(returnjdata, true, false, succ);

        }
    }
    /// <summary>
    /// Yields {"update":[{"tbl":"player_money","data":&lt;row text&gt;}]}, the same entry shape
    /// that CloudSaveService uploads.
    /// </summary>
    private JsonData GetSyncMap(T_PlayerMoney pme)
    {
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

/// <summary>
/// A plain gold and gem pair; the empty constructor leaves both at 0.
/// </summary>
public class AddMoney
{
    public int Gold;
    public int Gem;

    public AddMoney(int _Gold, int _Gem)
    {
        Gold = _Gold;
        Gem = _Gem;
    }
    public AddMoney()
    { 
    }
}
