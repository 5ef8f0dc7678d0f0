/*
 * Counts limb-shot events on pawns tagged param1 and completes at param2 hits, with at least one
 * hit needed. Every read of IsComplete also writes the result into the IsNeedClose_Up flag of
 * TaskManager, so reading the property changes that flag.
 */
using System;

public class TaskShootLimb : Task
{
	public Pawn lastKilled;

	public override bool IsComplete
	{
		get
		{
			int num = 1;
			if (data != null)
			{
				// A param2 of 0 or less falls back to needing one hit.
				num = ((data.param2 > 0) ? data.param2 : 1);
			}
			bool flag = _count >= num;
			FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up = flag;
			return flag;
		}
	}

	public void OnStart(TaskEventData eventData)
	{
		_count = 0;
	}

	public void OnLimbShoot(TaskEventData eventData)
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
		instance2.onLimbaShoot += new Task.EventHandler(OnLimbShoot);
	}
}
