/*
 * Tracks the rank level instead of counting events: each rank event overwrites the counter, and
 * the task completes once that value reaches param1. Task start resets it to zero.
 */
using Outset;
using UnityEngine;

public class TaskBattleRank : Task
{
    public Pawn lastKilled;

    public override bool IsComplete
    {
        get
        {
            return data != null && _count >= data.param1;
        }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onTaskStart += OnStart;
        FrameWork.Singleton<TaskManager>.Instance.onRanklevel += OnRankLevelRecord;
    }

    public void OnStart(TaskEventData eventData)
    {
        _count = 0;
    }

    public void OnRankLevelRecord(TaskEventData eventData)
    {
        // Expects the rank event to carry TaskEventRankLevel; the value replaces the count rather
        // than adding to it.
        _count = (eventData as TaskEventRankLevel).Ranklevel;
    }
}
