/// <summary>
/// Four reward states with explicit integer values, from Unlock at 0 to Over at 3.
/// </summary>
public enum RewardState
{
    Unlock = 0,
    Ready = 1,
    Timer = 2,
    Over = 3,
}
