/// <summary>
/// Shop functions.
/// </summary>
public enum ShopFuncType
{
    UpgradeParts = 1
}
