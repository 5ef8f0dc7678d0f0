/*
 * Flies a helicopter along its route with DOTween. StartMove builds a linear 3D path tween through
 * the route's PathPositions over moveDuration. As each waypoint is reached, every WayPointTrigger
 * on it is run. Pause and Resume halt and continue the same tween through the _pause flag and
 * _currentMoveIndex shared with VehicleMoveAgent, and Resume ends the movement instead once the
 * index reaches the last waypoint. StopMove and Disable kill the tween.
 */
using UnityEngine;
using DG.Tweening;

public class HelicopterMoveAgent : VehicleMoveAgent
{
    public float moveDuration = 10;       //每个路点的持续时间
    /// <summary>
    /// Set by Disable.
    /// </summary>
    public bool dead;
    protected Tween _moveTween;
    protected Helicopter _helicopter;

    protected override void Awake()
    {
        _helicopter = GetComponent<Helicopter>();
    }

    public override void StartMove()
    {
        _pause = false;
        _helicopter.PlayMove();

        _currentMoveIndex = 1;
        _moveTween = transform.DOPath(_route.PathPositions, moveDuration, PathType.Linear, PathMode.Full3D);
        // Plays the path once.
        _moveTween.SetLoops(1);
        _moveTween.onStepComplete += OnPathTweenStepComplete;
        _moveTween.onWaypointChange += OnWaypointChange;
    }

    private void OnWaypointChange(int value)
    {
        if (_pause || value < 1)
            return;
        // The waypoint callback index is offset by one to match the route's waypoint array; a
        // value of 0 is the tween's start point and is skipped.
        _currentMoveIndex = value - 1;
        WayPointTrigger[] wayPointTriggers = _route.wayPoints[value - 1].GetComponents<WayPointTrigger>();
        if (wayPointTriggers.Length > 0)
        {
            for (int i = 0; i < wayPointTriggers.Length; i++)
            {
                wayPointTriggers[i].OnTrigger(wayPointTriggers[i].GetComponent<WayPoint>(), this.gameObject);
            }
        }
    }

    /// <summary>
    /// Replaces _moveTween with a straight move, so later Pause, StopMove or Disable calls act on
    /// this tween. p_function runs when it completes.
    /// </summary>
    public void MoveTo(Vector3 pos, float time, TweenCallback p_function)
    {
        _moveTween = transform.DOMove(pos, time);
        _moveTween.onComplete += p_function;
    }

    public override void Pause()
    {
        _pause = true;
        _startPauseTime = Time.time;
        // Needs _moveTween to exist, so StartMove or MoveTo must have run first.
        _moveTween.Pause();
    }

    public override void Resume()
    {
        // Play continues the path from the pause point.
        if (_currentMoveIndex < _route.wayPoints.Length -1)
        {
            _helicopter.PlayMove();
            _pause = false;
            _moveTween.Play();
        }
        else
        {
            StopMove();
        }
    }

    /// <summary>
    /// 路径节点中某段缓动播放完毕回调
    /// </summary>
    private void OnPathTweenStepComplete()
    {
        if (_pause)
            return;
        // If the current waypoint has triggers, only they run and the index is not advanced.
        // Otherwise the index moves to the next waypoint, or the movement stops at the last one.
        // For example, with 4 waypoints and index 3 it calls StopMove.
        WayPointTrigger[] wayPointTriggers = _route.wayPoints[_currentMoveIndex].GetComponents<WayPointTrigger>();
        if (wayPointTriggers.Length > 0)
        {
            for (int i = 0; i < wayPointTriggers.Length; i++)
            {
                wayPointTriggers[i].OnTrigger(wayPointTriggers[i].GetComponent<WayPoint>(), this.gameObject);
            }
        }
        else if (_currentMoveIndex < _route.wayPoints.Length - 1)
        {
            _currentMoveIndex = _currentMoveIndex + 1;
        }
        else
        {
            StopMove();
        }
    }

    public void StopMove()
    {
        // Clears the pause flag so the killed tween is not treated as paused.
        _pause = false;
        _moveTween.Kill();
    }

    public override void Disable()
    {
        // Runs the base disable before killing the tween and marking the helicopter dead.
        base.Disable();
        _moveTween.Kill();
        dead = true;
    }

    protected override void Update()
    {
        if (_route == null)
            return;
        if (!_pause)
            return;
    }
}
