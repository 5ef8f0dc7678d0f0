using System;
using System.Collections.Generic;
using FrameWork;
using FrameWork.Commercialization;
using LitJson;
using Outset;

/// <summary>
/// The shared work of the mode start and end services: the energy a start costs, and the rewards
/// and progress rows of an end. The reply of an end carries "awards" ({id, count, star, level,
/// rev}: 900001 gold, 1003 exp) and "killAwards" ({id, count} per KillAwardType), which
/// PVELevelManager reads.
/// </summary>
public static class StageSettlement
{
    public const int EXP_ID = 1003;

    /// <summary>
    /// Start of a mode stage, with the rule of StageStartService: mode 0 or 1 (or none) costs 1
    /// energy, others 2; stage 100001 and unlimited energy cost nothing; energy never goes below
    /// 0. chargeEp false is the start after an ad, which costs nothing.
    /// </summary>
    public static void Start(Dictionary<string, string> requestParam, bool chargeEp, Action<JsonData> succ, Action<int> fail)
    {
        JsonData re = new JsonData();
        ServiceUtil util = ServiceUtil.Instance;
        int pid = util.IntParam(requestParam, "pid", -1);
        int stageId = util.IntParam(requestParam, "id", -1);
        if (pid < 0 || stageId < 0)
        {
            re["ec"] = (int)Code.ARG_ERROR;
            util.Finish(re, succ, fail);
            return;
        }
        T_Player player = DAO<T_Player>.GetInfoWithSqlPrepare("select * from player where id = ?", pid);
        if (player == null)
        {
            re["ec"] = 2;
            util.Finish(re, succ, fail);
            return;
        }
        if (chargeEp && stageId != 100001 && !Singleton<PushgitManager>.Instance.IsMaxEp)
        {
            int mode = util.IntParam(requestParam, "mode");
            int cost = mode == 0 || mode == 1 ? 1 : 2;
            if (player.ep >= cost)
            {
                player.ep -= cost;
            }
        }
        re["ec"] = (int)Code.OK;
        re["em"] = string.Empty;
        re["sync"] = util.SyncMap(Constant.tbl_player, player);
        util.Finish(re, succ, fail);
    }

    /// <summary>
    /// End of a stage. Params as PVELevelManager sends them (id, win, result, score, killAward,
    /// pid, ...). A win pays levelGold plus the kill awards (times the VIP gold bonus) and the exp
    /// of the completed conditions (LevelResult rows); progressRow then records the outcome in
    /// the mode's own table and is synced with the player rows. The kill-target daily tasks counted
    /// in the battle are saved, won or lost.
    /// </summary>
    public static void End(Dictionary<string, string> requestParam, Func<StageLevel, int, int> levelGold,
        Func<int, int, bool, int, object> progressRow, string progressTable, Action<JsonData> succ, Action<int> fail)
    {
        JsonData re = new JsonData();
        ServiceUtil util = ServiceUtil.Instance;
        int pid = util.IntParam(requestParam, "pid", -1);
        int stageId = util.IntParam(requestParam, "id", -1);
        bool win = util.IntParam(requestParam, "win") == 1;
        int score = util.IntParam(requestParam, "score");
        T_Player player = DAO<T_Player>.GetInfoWithSqlPrepare("select * from player where id = ?", pid);
        T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithSqlPrepare("select * from player_money where player_id = ?", pid);
        if (player == null || money == null)
        {
            re["ec"] = 2;
            util.Finish(re, succ, fail);
            return;
        }
        StageLevel stage = DAO<StageLevel>.GetById(stageId);

        JsonData awards = new JsonData();
        awards.SetJsonType(JsonType.Array);
        JsonData killAwards = new JsonData();
        killAwards.SetJsonType(JsonType.Array);
        List<T_PlayerAchivement> achievements = new List<T_PlayerAchivement>();
        if (win)
        {
            // Kill awards come as "type=count,..."; each non-zero count is paid as gold.
            int gold = stage != null ? levelGold(stage, pid) : 0;
            string killText;
            requestParam.TryGetValue("killAward", out killText);
            foreach (string pair in (killText ?? string.Empty).Split(','))
            {
                string[] kv = pair.Split('=');
                int type;
                int count;
                if (kv.Length == 2 && int.TryParse(kv[0], out type) && int.TryParse(kv[1], out count) && count > 0)
                {
                    JsonData k = new JsonData();
                    k["id"] = type;
                    k["count"] = count;
                    killAwards.Add(k);
                    gold += count;
                }
            }
            VipController vip = Singleton<VipController>.Instance;
            float bonus = vip.isVip && vip.currentCard != null ? vip.currentCard.goldPromote : 1f;
            money.Gold += (int)(gold * bonus);
            awards.Add(Award(ServiceUtil.GOLD_ID, gold));

            int exp = CompletedExp(requestParam);
            if (exp > 0)
            {
                player.addExp(exp, achievements);
                awards.Add(Award(EXP_ID, exp));
            }
        }

        re["ec"] = (int)Code.OK;
        re["awards"] = awards;
        re["killAwards"] = killAwards;
        JsonData sync = util.SyncMap(Constant.tbl_player, player);
        util.AddToSync(sync, Constant.tbl_player_money, money);
        util.AddToSync(sync, progressTable, progressRow(pid, stageId, win, score));
        for (int i = 0; i < achievements.Count; i++)
        {
            util.AddToSync(sync, Constant.tbl_player_achivement, achievements[i]);
        }
        re["sync"] = sync;
        // the battle's kills of the daily kill-target tasks, counted by TaskManager
        DailyTaskService.Instance.UpdateTargetDailyTaskService(null);
        DailyTaskService.Instance.ClearTargetKillTaskList();
        util.Finish(re, succ, fail);
    }

    /// <summary>
    /// Gold of a normal stage: gold_base on the first clear, times RepeatPassLevelAwardRate after.
    /// </summary>
    public static int StageGold(StageLevel stage, bool firstClear)
    {
        if (firstClear)
        {
            return stage.gold_base;
        }
        return (int)(stage.gold_base * Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.RepeatPassLevelAwardRate));
    }

    /// <summary>
    /// The player_stage_level row after one more play: a win marks it won and keeps the best score.
    /// </summary>
    public static T_PlayerStageLevel StageRow(int pid, int stageId, bool win, int score)
    {
        T_PlayerStageLevel row = StageStartService.Instance.getPlayerStageLevel(pid, stageId);
        row.Times += 1;
        row.Day = TimeUtil.GetDayOfYear();
        if (win)
        {
            row.Status = (int)Defines.StageResult.won;
            row.Score = Math.Max(row.Score, score);
        }
        return row;
    }

    public static bool IsStageWon(int pid, int stageId)
    {
        T_PlayerStageLevel row = DAO<T_PlayerStageLevel>.GetInfoWithSqlPrepare("select * from player_stage_level where player_id = ? and stage_level_id = ?", pid, stageId);
        return row != null && row.Status == (int)Defines.StageResult.won;
    }

    /// <summary>
    /// Exp of the conditions reported done: "id=p1|p2|status,..." with status 1, each paying its
    /// LevelResult row's exp.
    /// </summary>
    private static int CompletedExp(Dictionary<string, string> requestParam)
    {
        string text;
        requestParam.TryGetValue("result", out text);
        int exp = 0;
        foreach (string cond in (text ?? string.Empty).Split(','))
        {
            string[] set = cond.Split('=');
            int id;
            if (set.Length == 2 && set[1].EndsWith("1") && int.TryParse(set[0], out id))
            {
                LevelResult result = DAO<LevelResult>.GetById(id);
                if (result != null)
                {
                    exp += result.exp;
                }
            }
        }
        return exp;
    }

    private static JsonData Award(int id, int count)
    {
        JsonData a = new JsonData();
        a["id"] = id;
        a["count"] = count;
        a["star"] = 0;
        a["level"] = 0;
        a["rev"] = 0;
        return a;
    }
}
