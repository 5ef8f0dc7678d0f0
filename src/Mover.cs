using UnityEngine;

/// <summary>
/// One way of moving the player's soldier for PVEMoveAgent: walks the soldier to the end of the
/// move, turns him, and reports the ends of the walk and the turn to the agent.
/// </summary>
public class Mover
{
    protected PVEMoveAgent _agent;
    protected PVEMoveAgent.MoveInfo _info;
    protected bool _running;

    public virtual void Init(PVEMoveAgent agent)
    {
        _agent = agent;
    }

    public virtual void Start(PVEMoveAgent.MoveInfo info)
    {
        _info = info;
        _running = true;
        _agent.StartMoveAni();
    }

    public virtual void Stop()
    {
        _running = false;
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Steps toward a point at the move speed, facing the way; true on arrival.
    /// </summary>
    protected bool StepTo(Vector3 target, float speed)
    {
        Transform tr = _agent.CacheTransform;
        Vector3 flat = target - tr.position;
        flat.y = 0;
        if (flat.sqrMagnitude > 0.0001f)
        {
            tr.forward = flat.normalized;
        }
        Vector3 way = target - tr.position;
        float step = speed * Time.deltaTime;
        if (way.magnitude <= step)
        {
            tr.position = target;
            return true;
        }
        tr.position += way.normalized * step;
        return false;
    }

    /// <summary>
    /// The walk is over: the soldier turns to his bunker's facing and the move ends.
    /// </summary>
    protected void Arrive()
    {
        _running = false;
        _agent.OnGoEnd();
        Bunker bunker = _info.curBunker;
        if (bunker != null && !bunker.IsRotation)
        {
            _agent.CacheTransform.eulerAngles = new Vector3(0f, bunker.PlayerYaw, 0f);
        }
        _agent.OnRateEnd();
        _agent.OnMoveEnd();
    }
}
