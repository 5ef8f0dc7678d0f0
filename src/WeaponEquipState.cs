// The code compares a weapon's equip state with slot names directly, so both names are one type.
global using WeaponPosType = WeaponEquipState;

/// <summary>
/// Where a weapon is: in the bag, in the player's slots (player_weapon.equiped 1 primary,
/// 2 secondary) or carried by a team mate.
/// </summary>
public enum WeaponEquipState
{
    None = 0,
    bag = 0,
    Primary = 1,
    Lans1 = 3,
    Lans2 = 4,
    Lans3 = 5
}
