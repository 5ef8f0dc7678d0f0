using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;

/// <summary>
/// Ends a campaign stage (PVELevelManager, SinglePVE): a win pays gold_base (the repeat rate after the first clear) and records the stage in player_stage_level.
/// </summary>
public class StageEndService
{
    private static StageEndService _instance = null;
    public static StageEndService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new StageEndService();
            }
            return _instance;
        }
    }

    public void stageEnd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        StageSettlement.End(requestParam,
            (stage, pid) => StageSettlement.StageGold(stage, !StageSettlement.IsStageWon(pid, stage.id)),
            (pid, id, win, score) => StageSettlement.StageRow(pid, id, win, score),
            Constant.tbl_stage_level, succ, fail);
    }
}
