using UnityEngine;

/// <summary>
/// Slides sideways from one bunker to the next: a short turn, then the slide to destPos over
/// SlideDuration.
/// </summary>
public class BunkerMover : Mover
{
    private const float TurnTime = 0.1f;

    private float _startTime;
    private Vector3 _from;

    public bool IsSliding
    {
        get { return _running && !IsPreMove(); }
    }

    public bool IsPreMove()
    {
        return _running && Time.time - _startTime < TurnTime;
    }

    public override void Start(PVEMoveAgent.MoveInfo info)
    {
        base.Start(info);
        _startTime = Time.time;
        _from = _agent.CacheTransform.position;
    }

    public override void Update()
    {
        if (!_running || IsPreMove())
        {
            return;
        }
        float duration = _info.SlideDuration > 0 ? _info.SlideDuration : 0.5f;
        float t = Mathf.Clamp01((Time.time - _startTime - TurnTime) / duration);
        _agent.CacheTransform.position = Vector3.Lerp(_from, _info.destPos, t);
        if (t >= 1f)
        {
            Arrive();
        }
    }
}
