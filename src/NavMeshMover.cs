/// <summary>
/// Walks straight to MoveInfo.destPos.
/// </summary>
public class NavMeshMover : Mover
{
    public override void Update()
    {
        if (_running && StepTo(_info.destPos, _info.MoveSpeed))
        {
            Arrive();
        }
    }
}
