/// <summary>
/// Item kind descriptions.
/// </summary>
public enum TypeDesc
{
    WEAPON = 0
}
