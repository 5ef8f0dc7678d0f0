using Outset;

/// <summary>
/// The worm boss; once broken it can no longer throw its great ball.
/// </summary>
public class AIBoss_Worm : BossAgent
{
    private bool _hasBroken;

    public bool HasBroken
    {
        get { return _hasBroken; }
    }

    public override void EnterBreaking()
    {
        base.EnterBreaking();
        _hasBroken = true;
    }
}
