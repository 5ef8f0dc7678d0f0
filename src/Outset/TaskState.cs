namespace Outset
{
    /// <summary>
    /// Life of a queued task (TaskBase).
    /// </summary>
    public enum TaskState
    {
        Task_Init,
        Task_Running,
        Task_Finish
    }

    /// <summary>
    /// Kind of a queued task.
    /// </summary>
    public enum TaskType
    {
        Task_Http
    }
}
