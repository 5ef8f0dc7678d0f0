/*
 * Instance creates a single RewardEndService on first access. stageEnd ends a reward-mode stage by
 * giving StageSettlement.End the request, a gold lookup by the stage's chapter, the standard stage
 * row builder and the stage level table.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;

/// <summary>
/// Ends a reward-mode stage: a win pays the chapter's reward-mode gold (Chapter.mod1, as the mode page shows).
/// </summary>
public class RewardEndService
{
    private static RewardEndService _instance = null;
    public static RewardEndService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RewardEndService();
            }
            return _instance;
        }
    }

    public void stageEnd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        StageSettlement.End(requestParam,
            (stage, pid) => ChapterGold(stage.chapter_id),
            (pid, id, win, score) => StageSettlement.StageRow(pid, id, win, score),
            Constant.tbl_stage_level, succ, fail);
    }

    private static int ChapterGold(int chapterId)
    {
        Chapter chapter = DAO<Chapter>.GetById(chapterId);
        // A missing Chapter row yields 0 gold rather than an error.
        return chapter != null ? chapter.mod1 : 0;
    }
}
