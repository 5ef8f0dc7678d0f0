/// <summary>
/// Shop kinds.
/// </summary>
public enum ShopType
{
    WEAPON_SHOP = 1
}
