/*
 * Completes once the local player has been killed since the last task start or revival. OnKill
 * raises both counters for each death of the local player and keeps that victim in _player.
 * OnRevival resets only _deadCount, while OnStart resets both, so _totalDeadCount keeps adding up
 * across revivals.
 */
using System;

public class TaskPlayerDead : Task
{
	private int _totalDeadCount;

	private int _deadCount;

	public ActionController _player;

	public override bool IsComplete => _deadCount > 0;

	public override void Register()
	{
		TaskManager instance = FrameWork.Singleton<TaskManager>.Instance;
		instance.onKill += new Task.EventHandler(OnKill);
		instance.onTaskStart += new Task.EventHandler(OnStart);
	}

	public void OnRevival()
	{
		_deadCount = 0;
	}

	public void OnStart(TaskEventData eventData)
	{
		_deadCount = 0;
		_totalDeadCount = 0;
	}

	public void OnKill(TaskEventData eventData)
	{
		if (eventData.victim is ActionController)
		{
			ActionController actionController = eventData.victim as ActionController;
			if (actionController._aiAgent.IsLocalPlayer)
			{
				_deadCount++;
				_totalDeadCount++;
				_player = actionController;
			}
		}
	}
}
