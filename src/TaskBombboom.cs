/*
 * Counts bomb hits on one kind of pawn, with the roles of the params swapped: param1 is the config
 * tag to match and param2 is how many hits are needed. Task start resets the count. Register must
 * run to subscribe.
 */
using Outset;
using UnityEngine;

public class TaskBombboom : Task
{
   
    public override bool IsComplete
    {
        get
        {
            return data != null  && _count >= data.param2;
        }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onTaskStart += OnStart;
        FrameWork.Singleton<TaskManager>.Instance.onBombBoom += OnBombBoom;
    }

    public void OnStart(TaskEventData eventData)
    {
        _count = 0;
    }

    /// <summary>
    /// Called when Pawn has BeBoomed
    /// </summary>
    public void OnBombBoom(TaskEventData eventData)
    {
        if (eventData.victim is Pawn)
        {
            Pawn pawn = eventData.victim as Pawn;
            // With param1 3 and param2 5, five pawns tagged 3 must be hit; other tags and non-Pawn
            // victims are ignored.
            if (pawn.ConfigData.tag == data.param1)
            {
                _count++;
            }
        }
    }
}
