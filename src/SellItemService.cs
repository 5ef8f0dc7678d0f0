using System;
using System.Collections.Generic;
using LitJson;
using Outset;

/// <summary>
/// Removes a weapon from the player's storage (StorageManager.ReqWeaponSell).
/// </summary>
public class SellItemService
{
    private static SellItemService _instance = null;
    public static SellItemService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SellItemService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Params: pid, dbid (player_weapon id), cnt, id (weapon id). One the player does not own
    /// gives 1001. The game's tables name no sale price, so nothing is credited.
    /// </summary>
    public void sellItem(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData re = new JsonData();
        ServiceUtil util = ServiceUtil.Instance;
        int pid = util.IntParam(requestParam, "pid", -1);
        int dbid = util.IntParam(requestParam, "dbid", -1);
        T_PlayerWeapon weapon = DAO<T_PlayerWeapon>.GetInfoWithSqlPrepare("select * from player_weapon where player_id = ? and id = ?", pid, dbid);
        if (weapon == null)
        {
            re["ec"] = 1001;
            util.Finish(re, succ, fail);
            return;
        }
        JsonData row = new JsonData();
        row["tbl"] = Constant.tbl_player_weapon;
        row["data"] = weapon.ToString();
        JsonData delete = new JsonData();
        delete.Add(row);
        JsonData sync = new JsonData();
        sync["delete"] = delete;
        re["ec"] = (int)Code.OK;
        re["sync"] = sync;
        util.Finish(re, succ, fail);
    }
}
