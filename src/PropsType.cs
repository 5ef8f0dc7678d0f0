/// <summary>
/// Props.type values.
/// </summary>
public enum PropsType
{
    PlayerEquipment = 1,
    PlayerWeaponAdjust = 12
}
