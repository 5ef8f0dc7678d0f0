/// <summary>
/// Detail rows of the weapon part page.
/// </summary>
public enum DetailedProperty
{
    Attack = 0,
    Power = 1,
    Bullets = 2,
    ReloadingSpeed = 3,
    CriticalStrike = 4,
    HurtPercent = 5,
    BleedingPercent = 6,
    IceFrozenPercent = 7,
    ShotgunPercentBuff = 8
}
