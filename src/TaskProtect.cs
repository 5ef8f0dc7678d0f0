/*
 * Counts kills of pawns whose config tag equals param1. It completes when the count reaches
 * param2, or 1 when param2 is zero or below or data is missing. The count goes back to zero on
 * task start, and lastKilled holds the latest matching pawn.
 */
using System;

public class TaskProtect : Task
{
	public Pawn lastKilled;

	public override bool IsComplete
	{
		get
		{
			int num = 1;
			if (data != null)
			{
				num = ((data.param2 > 0) ? data.param2 : 1);
			}
			return _count >= num;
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
		TaskManager instance = FrameWork.Singleton<TaskManager>.Instance;
		instance.onTaskStart += new Task.EventHandler(OnStart);
		TaskManager instance2 = FrameWork.Singleton<TaskManager>.Instance;
		instance2.onKill += new Task.EventHandler(OnKill);
	}
}
