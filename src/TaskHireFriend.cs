/*
 * Adds nothing to Task, so IsComplete stays false and Register subscribes to nothing.
 */
using Outset;

public class TaskHireFriend : Task
{
}
