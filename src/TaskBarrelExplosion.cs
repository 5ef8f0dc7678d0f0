/*
 * Counts barrel kills during a level: it resets on task start, increments on each kill event whose
 * data is a TaskEventBarrelData, and completes when the count reaches param1. Register must be
 * called to subscribe.
 */
using Outset;
using UnityEngine;

public class TaskBarrelExplosion : Task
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
        FrameWork.Singleton<TaskManager>.Instance.onKill += OnKill;
    }

    public void OnStart(TaskEventData eventData)
    {
       _count = 0;
    }

    public void OnKill(TaskEventData eventData)
    {
        if (eventData is TaskEventBarrelData)
        {
            _count++;
        }
    }
}
