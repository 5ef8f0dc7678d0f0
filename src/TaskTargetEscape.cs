/*
 * Counts escape events for pawns whose config tag equals param1. It completes when the count
 * reaches param2, or 1 when param2 is zero or below or data is missing. OnStart sets the count
 * back to zero when it is called.
 */
using System;

public class TaskTargetEscape : Task
{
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

	public override void Register()
	{
		TaskManager instance = FrameWork.Singleton<TaskManager>.Instance;
		instance.onTargetEscape += new Task.EventHandler(OnTargetEscape);
	}

	public void OnTargetEscape(TaskEventData eventData)
	{
		if (eventData.victim is Pawn)
		{
			Pawn pawn = eventData.victim as Pawn;
			if (pawn.ConfigData.tag == data.param1)
			{
				_count++;
			}
		}
	}
}
