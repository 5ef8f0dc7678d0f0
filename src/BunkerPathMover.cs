/// <summary>
/// Walks the way points of MoveInfo.wayPoints in turn, telling each one it was reached.
/// </summary>
public class BunkerPathMover : Mover
{
    private int _index;

    public override void Start(PVEMoveAgent.MoveInfo info)
    {
        base.Start(info);
        _index = 0;
    }

    public override void Update()
    {
        if (!_running)
        {
            return;
        }
        if (_info.wayPoints == null || _index >= _info.wayPoints.Count)
        {
            Arrive();
            return;
        }
        WayPoint point = _info.wayPoints[_index];
        if (StepTo(point.GetPosition(), _info.MoveSpeed))
        {
            point.OnReached(_agent.gameObject);
            _index++;
        }
    }
}
