/// <summary>
/// Store tabs, numbered like Recharge.type (1 gold, 2 diamond).
/// </summary>
public enum ProductType
{
    Gold = 1,
    Diamond = 2,
    Activity = 3
}
