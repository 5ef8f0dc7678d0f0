/*
 * Counts task phase updates from the start of the task. It completes when the count equals
 * task_phase, or the number of waves in the level when task_phase is 0. The test is for equality,
 * so with task_phase 3 it is complete after the third update but not after a fourth.
 */
using System;

public class TaskWaveReached : Task
{
	private bool iscomplete;

	public override bool FailedWhenComplete => data.ctype == 2;

	public override bool IsComplete
	{
		get
		{
			if (data.task_phase == 0)
			{
				iscomplete = (_count == TaskLevel.Instance._waves.Length);
			}
			else
			{
				iscomplete = (_count == data.task_phase);
			}
			return iscomplete;
		}
	}

	public void OnStart(TaskEventData eventData)
	{
		_count = 0;
		iscomplete = false;
	}

	public override void Register()
	{
		TaskManager instance = FrameWork.Singleton<TaskManager>.Instance;
		instance.onTaskStart += new Task.EventHandler(OnStart);
		TaskManager instance2 = FrameWork.Singleton<TaskManager>.Instance;
		instance2.onUpdateTaskPhase += new Task.EventHandler(OnUpdateTaskPhase);
	}

	public void OnUpdateTaskPhase(TaskEventData eventData)
	{
		_count++;
	}
}
