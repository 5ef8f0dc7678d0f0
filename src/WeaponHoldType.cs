/// <summary>
/// Hand that holds a bot's weapon.
/// </summary>
public enum WeaponHoldType
{
    RightHand,
    LeftHand
}
