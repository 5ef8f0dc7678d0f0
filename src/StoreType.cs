/// <summary>
/// Shops.
/// </summary>
public enum StoreType
{
    Mall = 1
}
