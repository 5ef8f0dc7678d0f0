using FrameWork;

/// <summary>
/// Hold-breath state of the sniper scope: IsHoldingBreath while the player holds breath,
/// isInHeartCd while the heartbeat recovers afterwards; while either runs, the game's slow-down is
/// left alone.
/// </summary>
public class HeartCD : Singleton<HeartCD>
{
    public bool IsHoldingBreath;
    public bool isInHeartCd;
}
