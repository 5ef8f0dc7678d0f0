/// <summary>
/// Weapon classes (WeaponInfo.type).
/// </summary>
public enum WeaponType
{
    Main = 0,
    Rifle = 1,
    Snipe = 2,
    Shotgun = 3,
    MachineGun = 4
}
