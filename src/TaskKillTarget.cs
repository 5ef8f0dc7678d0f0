/*
 * Counts kills of pawns whose config tag equals param1 and remembers the last one. It completes
 * when the count reaches param2, treated as 1 when param2 is zero or less or when data is missing.
 * Reading IsComplete also copies the result into TaskManager.IsNeedClose_Up.
 */
using Outset;
using UnityEngine;

public class TaskKillTarget : Task
{
    public Pawn lastKilled;

    public override bool IsComplete
    {
        get
        {
            int killcount = 1;
            if(data!= null)
            {
                // With param2 0, one kill is needed; with 3, three are needed.
                killcount = data.param2 <= 0 ? 1 : data.param2;
            }

            FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up = _count >= killcount;
            return _count >= killcount;
        }
    }

    public void OnStart(TaskEventData eventData)
    {
        _count = 0;
    }

    public void OnKill(TaskEventData eventData)
    {
        if (eventData.victim is Pawn)
        {
            Pawn pawn = eventData.victim as Pawn;
            if (pawn.ConfigData.tag == data.param1)
            {
                _count++;
                lastKilled = pawn;
            }
        }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onTaskStart += OnStart;
        FrameWork.Singleton<TaskManager>.Instance.onKill += OnKill;
    }


}
