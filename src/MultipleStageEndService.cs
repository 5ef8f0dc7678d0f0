/*
 * Ends a stage by passing the request to StageSettlement.End with two lookups: the gold for the
 * stage's chapter, and the player's clear row for that stage, whose count rises only on a win. The
 * outcome goes to succ or fail, and the lazily created singleton holds no state.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;

/// <summary>
/// Ends a multiple-hit or final-mode stage: a win pays the chapter's mode gold (Chapter.mod2) and counts the clear in player_multiple_stage.
/// </summary>
public class MultipleStageEndService
{
    private static MultipleStageEndService _instance = null;
    public static MultipleStageEndService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MultipleStageEndService();
            }
            return _instance;
        }
    }

    public void stageEnd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        StageSettlement.End(requestParam,
            (stage, pid) => ChapterGold(stage.chapter_id),
            (pid, id, win, score) => Row(pid, id, win),
            Constant.tbl_multiple_level, succ, fail);
    }

    private static int ChapterGold(int chapterId)
    {
        Chapter chapter = DAO<Chapter>.GetById(chapterId);
        // A missing chapter pays 0 instead of failing the settlement.
        return chapter != null ? chapter.mod2 : 0;
    }

    private static T_PlayerMultipleStage Row(int pid, int stageId, bool win)
    {
        T_PlayerMultipleStage row = DAO<T_PlayerMultipleStage>.GetInfoWithSqlPrepare("select * from player_multiple_stage where player_id = ? and stage_level_id = ?", pid, stageId);
        // The first attempt at a stage gets a new row for this player and stage.
        if (row == null)
        {
            row = new T_PlayerMultipleStage();
            row.Player_id = pid;
            row.Stage_Level_ID = stageId;
        }
        if (win)
        {
            // A win adds one, so 3 becomes 4, while a loss returns the row with its count
            // unchanged.
            row.Count += 1;
        }
        return row;
    }
}
