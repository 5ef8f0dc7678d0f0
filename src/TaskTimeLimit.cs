/*
 * Completes when the seconds from the level's GameStartTime to the end of the game are at most
 * param1. OnStart copies the start time when the task starts, and OnEnd records Time.time when the
 * game ends. A start at 10 and an end at 70 passes with param1 of 60 but fails with 59.
 */
using System;
using UnityEngine;

public class TaskTimeLimit : Task
{
	private float _startTime;

	private float _endTime;

	public override bool IsComplete
	{
		get
		{
			if (data == null)
			{
				return false;
			}
			return _endTime - _startTime <= (float)data.param1;
		}
	}

	public override void Register()
	{
		TaskManager instance = FrameWork.Singleton<TaskManager>.Instance;
		instance.onTaskStart += new Task.EventHandler(OnStart);
		TaskManager instance2 = FrameWork.Singleton<TaskManager>.Instance;
		instance2.onGameEnd += new Task.EventHandler(OnEnd);
	}

	public void OnStart(TaskEventData eventData)
	{
		_startTime = PVELevelManager.Instance.GameStartTime;
	}

	public void OnEnd(TaskEventData eventData)
	{
		_endTime = Time.time;
	}
}
