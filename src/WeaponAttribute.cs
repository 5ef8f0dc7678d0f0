/// <summary>
/// Weapon stats a part can raise; names are WeaponPartInfo columns.
/// </summary>
public enum WeaponAttribute
{
    hurt_growth = 0,
    accurate_growth = 1,
    recoil_growth = 2,
    clip_growth = 3,
    fire_speed_growth = 4,
    reload_growth = 5,
    sights = 6,
    effective_range = 7,
    muzzle_velocity = 8
}
