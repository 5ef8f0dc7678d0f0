/// <summary>
/// Shop tabs (PurchaseItem.shop_type).
/// </summary>
public enum SubStoreType
{
    Weapon = 1,
    Aide = 2,
    Consumable = 3,
    Skin = 4,
    SubWeapon = 5,
    Box = 6,
    Gift = 7,
    DailySale = 8,
    Discount = 9
}
