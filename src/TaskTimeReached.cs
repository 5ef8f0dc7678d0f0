/*
 * Counts down from param1 seconds once the task starts and completes when the count reaches zero.
 * On each update event it shows the time left, then takes it down in whole seconds of unscaled
 * time.
 */
using System;
using UnityEngine;

public class TaskTimeReached : Task
{
	protected float _remainTime;

	protected float _startTime;

	protected bool _isStart;

	protected PVEUIManager _uiManager;

	private float _deltaTime;

	public override bool FailedWhenComplete => data.ctype == 2;

	public override bool IsComplete
	{
		get
		{
			if (data == null)
			{
				return false;
			}
			return _remainTime <= 0f;
		}
	}

	public override void Register()
	{
		TaskManager instance = FrameWork.Singleton<TaskManager>.Instance;
		instance.onTaskStart += new Task.EventHandler(OnStart);
		TaskManager instance2 = FrameWork.Singleton<TaskManager>.Instance;
		instance2.onUpdate += new Task.EventHandler(OnUpdate);
	}

	public void OnStart(TaskEventData eventData)
	{
		_startTime = PVELevelManager.Instance.GameStartTime;
		_uiManager = PVEUIManager.Instance;
		_remainTime = data.param1;
		_isStart = true;
	}

	public void OnUpdate(TaskEventData eventData)
	{
		if (_isStart && !(_uiManager == null))
		{
			_uiManager.SetTimeText(_remainTime);
			// Unscaled time adds up only while timeScale is above zero, so the clock stops while
			// the game is paused.
			if ((double)Time.timeScale > 0.0)
			{
				_deltaTime += Time.unscaledDeltaTime;
			}
			// Any time over one second is dropped: frames of 0.4 s add up to 1.2, one second is
			// taken off and the extra 0.2 is lost.
			if (_deltaTime >= 1f)
			{
				_deltaTime = 1f;
				_remainTime -= _deltaTime;
				_deltaTime = 0f;
			}
		}
	}
}
