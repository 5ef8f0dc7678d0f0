/// <summary>
/// Why a bot re-checks which hand holds its weapon.
/// </summary>
public enum CheckWeaponHandType
{
    None,
    Hiding,
    StartShooting
}
