/// <summary>
/// Special bullet a weapon fires after a bullet skill.
/// </summary>
public enum WeaponBulletType
{
    None,
    ArmorPiercing,
    ArmorBursting
}
