/*
 * Checks that a claim is for the next unclaimed day, then credits that day's award items through
 * ServiceUtil.addItem and records the new count in the player's module-status row. It answers with
 * ec and a sync map of the changed money, consumables, weapons and status row. Every exit sets ec
 * and ends in one util.Finish call, and nothing is credited until both day checks pass.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;

/// <summary>
/// Claims a day of the 7-day newbie sign-in (Sign7PopPage).
/// </summary>
public class NewBieSignAwardService
{
    private static NewBieSignAwardService _instance = null;
    public static NewBieSignAwardService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NewBieSignAwardService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Params: pid, day (NewbieSignAward id). Days are claimed in order: module status AcAwardInfo
    /// keeps month * 100 + days claimed in int3, which Sign7PopPage reads back. The day's items are
    /// credited. Errors: 1001 no such day, 1002 not the next day, 1003 already claimed.
    /// </summary>
    public void newBieSignAward(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData re = new JsonData();
        ServiceUtil util = ServiceUtil.Instance;
        int pid = util.IntParam(requestParam, "pid", -1);
        int day = util.IntParam(requestParam, "day", -1);
        T_Player player = DAO<T_Player>.GetInfoWithSqlPrepare("select * from player where id = ?", pid);
        if (player == null)
        {
            // An unknown player gives ec 2, which is checked before the award lookup.
            re["ec"] = 2;
            util.Finish(re, succ, fail);
            return;
        }
        NewbieSignAward award = DAO<NewbieSignAward>.GetById(day);
        if (award == null)
        {
            re["ec"] = 1001;
            util.Finish(re, succ, fail);
            return;
        }
        int type = (int)eModuleStatusType.AcAwardInfo;
        T_PlayerMouduleStatus status = DAO<T_PlayerMouduleStatus>.GetInfoWithSqlPrepare("select * from player_module_status where player_id = ? and type = ?", pid, type);
        if (status == null)
        {
            // A player with no status row yet gets a fresh one for this module type.
            status = new T_PlayerMouduleStatus();
            status.Player_id = pid;
            status.Type = type;
        }
        // Only the last two digits are the count, so Int3 503 means 3 days claimed, and the month
        // part is not compared here.
        int claimed = status.Int3 % 100;
        // This check runs before the order test, so with 3 claimed, day 2 gives 1003, day 5 gives
        // 1002 and only day 4 goes on.
        if (day <= claimed)
        {
            re["ec"] = 1003;
            util.Finish(re, succ, fail);
            return;
        }
        if (day != claimed + 1)
        {
            re["ec"] = 1002;
            util.Finish(re, succ, fail);
            return;
        }

        T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithSqlPrepare("select * from player_money where player_id = ?", pid);
        // These dictionaries go to both addItem and getItemInfoSyncMap, which ties the credited
        // items to the sync sent back.
        Dictionary<string, T_PlayerConsumable> cons = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerWeapon> weapons = new Dictionary<string, T_PlayerWeapon>();
        int[][] items =
        {
            new int[] { award.item1_id, award.item1_num, award.item1_rev_id },
            new int[] { award.item2_id, award.item2_num, award.item2_rev_id },
            new int[] { award.item3_id, award.item3_num, award.item3_rev_id },
            new int[] { award.item4_id, award.item4_num, award.item4_rev_id },
            new int[] { award.item5_id, award.item5_num, award.item5_rev_id },
            new int[] { award.item6_id, award.item6_num, award.item6_rev_id }
        };
        for (int i = 0; i < items.Length; i++)
        {
            // Slots with an id of 0 or below are empty and skipped, and each triple is passed as
            // id, count, rev id in that order.
            if (items[i][0] > 0)
            {
                util.addItem(player, money, cons, null, null, weapons, items[i], pid, null, null, null, null, null);
            }
        }
        // Overwrites the whole value with the current month and the new count, so claiming day 4
        // in May gives 504.
        status.Int3 = DateTime.Now.Month * 100 + day;

        re["ec"] = (int)Code.OK;
        JsonData sync = util.getItemInfoSyncMap(null, money, cons, null, null, weapons, null, null, null, null, null);
        util.AddToSync(sync, Constant.tbl_player_module_status, status);
        re["sync"] = sync;
        util.Finish(re, succ, fail);
    }
}
