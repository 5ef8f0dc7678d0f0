/// <summary>
/// Weapon preview sizes.
/// </summary>
public enum WeaponPreviewType
{
    Small = 0,
    Middle = 1,
    Blue = 2
}
