/// <summary>
/// Adds nothing of its own, so all its behaviour comes from the Task base.
/// </summary>
public class TaskSaveHostage : Task
{
}
