/// <summary>
/// A game happening that task progress counts: the task list, the task type it concerns and an
/// optional value (e.g. the combo size).
/// </summary>
public class SystemTaskEvent
{
    public TaskMode mode;
    public int taskTypeID;
    public object param1;

    public SystemTaskEvent(TaskMode mode, KPITrigger trigger, object param1)
    {
        this.mode = mode;
        this.taskTypeID = (int)trigger;
        this.param1 = param1;
    }
}
