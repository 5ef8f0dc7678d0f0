/*
 * Counts executions of non-player actors during a level and pushes the running count to the PVE
 * indicator. It completes when the count reaches param1. A positive param2 restricts counting to
 * victims with that config tag; with zero or less, every non-player ActionController counts.
 */
using Outset;
using UnityEngine;

public class TaskExecute : Task
{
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
        FrameWork.Singleton<TaskManager>.Instance.onExecute += OnExecute;
    }

    public void OnStart(TaskEventData eventData)
    {
        _count = 0;
    }

    public void OnExecute(TaskEventData eventData)
    {
        if (eventData.victim is ActionController)
        {
            ActionController act = eventData.victim as ActionController;
            // Victims driven by an AIPlayer agent are skipped entirely, and the indicator is not
            // updated for them.
            if (act._aiAgent is AIPlayer)
            {
                return;
            }
            // With param2 7 and a victim tagged 5, the count stays unchanged, but the indicator is
            // still refreshed.
            if (data.param2 > 0)
            {
                if (data.param2 == act.ConfigData.tag)
                {
                    _count++;
                }
                PVEUIManager.Instance.indicator.SetExcuteNUm(_count);
            }
            else
            {
                _count++;
            }
            PVEUIManager.Instance.indicator.SetExcuteNUm(_count);
        }
    }
}
