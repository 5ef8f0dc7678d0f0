/// <summary>
/// Weapon info kinds.
/// </summary>
public enum WeaponInfoType
{
    Gun = 0
}
