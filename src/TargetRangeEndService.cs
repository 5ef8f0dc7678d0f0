using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;

/// <summary>
/// Ends a daily target-range stage: a win pays the gold_base of the last unlocked stage of the current chapter, as DaliyTaskLevelInfo shows it.
/// </summary>
public class TargetRangeEndService
{
    private static TargetRangeEndService _instance = null;
    public static TargetRangeEndService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TargetRangeEndService();
            }
            return _instance;
        }
    }

    public void stageEnd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        StageSettlement.End(requestParam,
            (stage, pid) => RangeGold(),
            (pid, id, win, score) => StageSettlement.StageRow(pid, id, win, score),
            Constant.tbl_stage_level, succ, fail);
    }

    private static int RangeGold()
    {
        StageManager stages = Singleton<StageManager>.Instance;
        if (stages.CurrentChapter == null)
        {
            return 0;
        }
        StageLevel last = stages.GetLastUnLockedStageLevelOfChapter(stages.CurrentChapter.ChapterID, ChapterType.Normal);
        return last != null ? last.gold_base : 0;
    }
}
