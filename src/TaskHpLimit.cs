/*
 * Completes when the local player's remaining hit points, as a percentage of maximum, are at least
 * param1. The values are captured only in OnGameEnd; for example, 60 of 200 gives 30 percent,
 * which passes a param1 of 30.
 */
using UnityEngine;
using Outset;

public class TaskHpLimit : Task
{
    float _max;
    float _left;

    public override bool IsComplete
    {
        get
        {
            return data != null && _left / _max * 100f >= data.param1;
        }
    }

    public override void Register()
    {
        FrameWork.Singleton<TaskManager>.Instance.onGameEnd += OnGameEnd;
    }

    public void OnGameEnd(TaskEventData eventData)
    {
        ActionController player = ActorManager.Instance.LocalPlayer;
        _max = player._hitPoint.Max;
        _left = player._hitPoint.Value;

    }

    

}
