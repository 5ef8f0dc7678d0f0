/*
 * Elevator variant of VehicleMoveAgent. Awake caches the Elevator component and does not call the
 * base Awake. Among the movement overrides only Pause does work: it sets the shared pause flag and
 * start time and pauses _moveTweener when one exists. Update returns early when there is no route
 * or when not paused.
 */
using UnityEngine;
using DG.Tweening;

public class ElevatorMoveAgent : VehicleMoveAgent
{
    public float moveDuration = 10;       //每个路点的持续时间
    protected Tweener _moveTweener;
    protected Elevator _helicopter;

    protected override void Awake()
    {
        _helicopter = GetComponent<Elevator>();
    }

    public override void StartMove()
    {
    }

    public override void Pause()
    {
        _pause = true;
        _startPauseTime = Time.time;
        // Pauses the tween only if one exists.
        _moveTweener?.Pause();
    }

    public override void Resume()
    {
    }

    /// <summary>
    /// 路径节点中某段缓动播放完毕回调
    /// </summary>
    private void OnPathTweenStepComplete()
    {
    }

    private void StopMove()
    {
    }

    public override void Disable()
    {
    }

    protected override void Update()
    {
        if (_route == null)
            return;
        if (!_pause)
            return;
    }
}
