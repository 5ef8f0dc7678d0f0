/// <summary>
/// Weapon part shown in the part view.
/// </summary>
public enum wpPartShow
{
    None = 0,
    Barrel = 1,
    Clip = 2,
    Muzzle = 3,
    Scoper = 4,
    Stock = 5,
    Gun = 6
}
