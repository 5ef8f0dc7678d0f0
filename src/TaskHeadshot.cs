/*
 * Counts headshots on non-player actors and completes when the count reaches param1. A positive
 * param2 limits counting to victims with that config tag; otherwise any victim counts. Reading
 * IsComplete also writes the result to TaskManager.IsNeedClose_Up, so that flag changes only when
 * something reads this property.
 */
using Outset;

public class TaskHeadshot : Task
{
    public override bool IsComplete
    {
        get
        {
            FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up = data != null && _count >= data.param1;
            return data != null && _count >= data.param1;
        }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onTaskStart += OnStart;
        FrameWork.Singleton<TaskManager>.Instance.onHeadshoot += OnShoothead;
    }

    public void OnStart(TaskEventData eventData)
    {
        _count = 0;
    }

    public void OnShoothead(TaskEventData eventData)
    {
        if (eventData.victim is ActionController)
        {
            ActionController act = eventData.victim as ActionController;
            // Headshots on actors driven by an AIPlayer agent never count.
            if (act._aiAgent is AIPlayer)
            {
                return;
            }
            if (data.param2 > 0)
            {
                if (data.param2 == act.ConfigData.tag)
                {
                    _count++;
                }
            }
            else
            {
                _count++;
            }
        }
    }
}
