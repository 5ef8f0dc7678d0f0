/*
 * Completes as soon as one boss-escape event arrives after task start. The handler also keeps the
 * escaping actor in _boss, which is null when the victim is not an ActionController.
 */
using Outset;

public class TaskBossEscape : Task
{
    public ActionController _boss;
    public override bool IsComplete
    {
        get
        {
            return data != null && _count > 0;
        }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onTaskStart += OnStart;
        FrameWork.Singleton<TaskManager>.Instance.onBossEscape += OnBossEscape;
    }

    public void OnStart(TaskEventData eventData)
    {
        _count = 0;
    }

    public void OnBossEscape(TaskEventData eventData)
    {
        _count++;
        _boss = eventData.victim as ActionController;
    }
}
