/// <summary>
/// Store kinds.
/// </summary>
public enum STORE_TYPE
{
    EVENT = 1
}
