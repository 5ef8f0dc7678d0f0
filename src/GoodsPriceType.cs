/// <summary>
/// Price kinds.
/// </summary>
public enum GoodsPriceType
{
    PRICE_GOLD = 1,
    PRICE_DIAMOND = 2
}
