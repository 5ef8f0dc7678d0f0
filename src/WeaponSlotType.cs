/// <summary>
/// Weapon kinds by WeaponInfo.type beyond the gun classes of WeaponType: the skill weapon, the
/// rocket gun.
/// </summary>
public enum WeaponSlotType
{
    RocketGun = Constant.skillWeapon
}
