/// <summary>
/// Weapon part slots (WeaponPartInfo.type).
/// </summary>
public enum WeaponPart
{
    None = 0,
    Barrel = 1,
    Clip = 2,
    Muzzle = 3,
    Scoper = 4,
    Stock = 5
}
