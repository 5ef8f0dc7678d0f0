using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;

/// <summary>
/// Ends a blacklist stage: a win pays gold_base (the repeat rate after the first clear) and counts the clear in player_gve_stage, which marks the stage won.
/// </summary>
public class SpecialActionEndService
{
    private static SpecialActionEndService _instance = null;
    public static SpecialActionEndService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SpecialActionEndService();
            }
            return _instance;
        }
    }

    public void stageEnd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        StageSettlement.End(requestParam,
            (stage, pid) => StageSettlement.StageGold(stage, SpecialActionStartService.Instance.getPlayerStageLevel(pid, stage.id).Count == 0),
            (pid, id, win, score) => Row(pid, id, win, score),
            Constant.tbl_gve_level, succ, fail);
    }

    private static T_PlayerGveStage Row(int pid, int stageId, bool win, int score)
    {
        T_PlayerGveStage row = SpecialActionStartService.Instance.getPlayerStageLevel(pid, stageId);
        row.Day = TimeUtil.GetDayOfYear();
        if (win)
        {
            row.Count += 1;
            row.Score = Math.Max(row.Score, score);
        }
        return row;
    }
}
