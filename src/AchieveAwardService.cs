/*
 * Claims an achievement's reward for a player. The service loads the player, the Achivement config
 * and the player's progress row, then rejects the request with an ec at the first check that
 * fails. Otherwise it credits up to three configured items through ServiceUtil.addItem and sets
 * the row to claimed. Every outcome ends in util.Finish, and a success reply carries a sync of the
 * changed money, consumables, weapons and the achievement row.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;

/// <summary>
/// Claims the reward of a finished achievement (AchievementsItem).
/// </summary>
public class AchieveAwardService
{
    private static AchieveAwardService _instance = null;
    /// <summary>
    /// The instance is created on first access and reused for every later call.
    /// </summary>
    public static AchieveAwardService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AchieveAwardService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Params: id (Achivement id), pid. The row must be claimable (status 2); its item1..item3
    /// rewards are credited and the row becomes claimed (status 3). Errors: 1001 no such
    /// achievement, 1002 not finished, 1003 already claimed.
    /// </summary>
    public void achieveAward(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData re = new JsonData();
        ServiceUtil util = ServiceUtil.Instance;
        // A missing or unreadable pid or id becomes -1, which is then looked up like any other id.
        int pid = util.IntParam(requestParam, "pid", -1);
        int id = util.IntParam(requestParam, "id", -1);
        T_Player player = DAO<T_Player>.GetInfoWithSqlPrepare("select * from player where id = ?", pid);
        if (player == null)
        {
            // A missing player gets ec 2, which is checked before the achievement-specific codes.
            re["ec"] = 2;
            util.Finish(re, succ, fail);
            return;
        }
        Achivement config = DAO<Achivement>.GetInfoWithSqlPrepare("select * from Achivement where id = ?", id);
        T_PlayerAchivement row = DAO<T_PlayerAchivement>.GetInfoWithSqlPrepare("select * from player_achivement where player_id = ? and achive_id = ?", pid, id);
        if (config == null || row == null)
        {
            re["ec"] = 1001;
            util.Finish(re, succ, fail);
            return;
        }
        // The claimed state (3) is tested before the not-finished test. An already-claimed row
        // therefore reports 1003 rather than 1002.
        if (row.Status == 3)
        {
            re["ec"] = 1003;
            util.Finish(re, succ, fail);
            return;
        }
        if (row.Status != 2)
        {
            re["ec"] = 1002;
            util.Finish(re, succ, fail);
            return;
        }

        T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithSqlPrepare("select * from player_money where player_id = ?", pid);
        Dictionary<string, T_PlayerConsumable> cons = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerWeapon> weapons = new Dictionary<string, T_PlayerWeapon>();
        // Each triple holds id, count and rev_id in that order, and it is passed whole to addItem
        // as one int[].
        int[][] items =
        {
            new int[] { config.item1_id, config.item1_num, config.item1_rev_id },
            new int[] { config.item2_id, config.item2_num, config.item2_rev_id },
            new int[] { config.item3_id, config.item3_num, config.item3_rev_id }
        };
        for (int i = 0; i < items.Length; i++)
        {
            // An id of 0 or less marks an empty slot. For example, item ids 7, 0 and 0 lead to a
            // single addItem call.
            if (items[i][0] > 0)
            {
                // money, cons and weapons collect whatever addItem changes, so the sync built
                // below can include those changes. The null arguments are item kinds this reward
                // does not fill.
                util.addItem(player, money, cons, null, null, weapons, items[i], pid, null, null, null, null, null);
            }
        }
        // The status is changed on the loaded row object, and that same object is then added to
        // the sync.
        row.Status = 3;

        re["ec"] = (int)Code.OK;
        JsonData sync = util.getItemInfoSyncMap(null, money, cons, null, null, weapons, null, null, null, null, null);
        util.AddToSync(sync, Constant.tbl_player_achivement, row);
        re["sync"] = sync;
        util.Finish(re, succ, fail);
    }
}
