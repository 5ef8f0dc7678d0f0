/*
 * A daily task whose progress is counted on the client during play instead of being read from the
 * server on each query. OnCreate seeds the counter from the server value when the progress type is
 * 1, or with 0 otherwise, and subscribes OnHandleTask to the task manager for this task's type.
 * OnDestroy unsubscribes the same handler before clearing the config, so it needs taskData still
 * set. Each matching daily event adds one, capped at the target param2.
 */
using UnityEngine;

public class SysShowInGameTask : SysDailyTask
{
    protected int _currentProcess;

    public SysShowInGameTask()
    {

    }

    public override void OnCreate(object config, object servData)
    {
        base.OnCreate(config, servData);

        if (taskData.progress_type == 1)
        {
            _currentProcess = serverData.param2;
        }
        else
        {
            _currentProcess = 0;
        }
        
        FrameWork.Singleton<SystemTaskManager>.Instance.RegisterEventHandler( TaskMode.Daily, taskData.type, OnHandleTask);
    }

    public override void OnDestroy()
    {
        FrameWork.Singleton<SystemTaskManager>.Instance.UnRegisterEventHandler(TaskMode.Daily, taskData.type, OnHandleTask);
        base.OnDestroy();
    }

    public override void OnHandleTask(SystemTaskEvent e)
    {
        if (e.mode == TaskMode.Daily && taskData.type == e.taskTypeID)
        {
            _currentProcess++;
            // With target 5 and a count already at 5, the increment makes 6 and the cap brings it
            // back to 5.
            _currentProcess = Mathf.Min(_currentProcess, taskData.param2);
        }
    }

    public override string GetProgressText()
    {
        int current = _currentProcess;
        // The stored count is clamped again for display, so a value set by a subclass handler
        // beyond the target still shows as at most the target.
        current = Mathf.Clamp(current, 0, taskData.param2);
        return string.Format("{0} / {1}", current, taskData.param2);
    }

    public override float GetProgress()
    {
        // The same in-game count as the text, so the bar agrees with it.
        if (taskData.param2 > 0)
        {
            // A count of 2 against a target of 8 gives 0.25; a target of 0 or less falls back to
            // the base value of 0.
            return (float)Mathf.Clamp(_currentProcess, 0, taskData.param2) / taskData.param2;
        }
        return base.GetProgress();
    }

}
