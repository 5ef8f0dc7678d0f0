using System;
using System.Collections.Generic;
using LitJson;
using Outset;

/// <summary>
/// Locks or unlocks one of the player's weapons (StorageManager.ReqWeaponLock/Unlock).
/// </summary>
public class LockWeaponService
{
    private static LockWeaponService _instance = null;
    public static LockWeaponService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LockWeaponService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Params: pid, id (player_weapon id), type, oper (1 lock, 0 unlock). A weapon the player does
    /// not own gives ec 1001.
    /// </summary>
    public void lockWeapon(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData re = new JsonData();
        ServiceUtil util = ServiceUtil.Instance;
        int pid = util.IntParam(requestParam, "pid", -1);
        int id = util.IntParam(requestParam, "id", -1);
        int oper = util.IntParam(requestParam, "oper", -1);
        if (oper != 0 && oper != 1)
        {
            re["ec"] = (int)Code.ARG_ERROR;
            util.Finish(re, succ, fail);
            return;
        }
        T_PlayerWeapon weapon = DAO<T_PlayerWeapon>.GetInfoWithSqlPrepare("select * from player_weapon where player_id = ? and id = ?", pid, id);
        if (weapon == null)
        {
            re["ec"] = 1001;
            util.Finish(re, succ, fail);
            return;
        }
        weapon.locked = oper;
        re["ec"] = (int)Code.OK;
        re["sync"] = util.SyncMap(Constant.tbl_player_weapon, weapon);
        util.Finish(re, succ, fail);
    }
}
