/// <summary>
/// Store item kinds.
/// </summary>
public enum StoreItemTypeNew
{
    Gift = 0,
    Dimond = 1,
    Gold = 2
}
