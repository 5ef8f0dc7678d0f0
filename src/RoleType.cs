/// <summary>
/// Role kinds.
/// </summary>
public enum RoleType
{
    Player = 0,
    Lansquenet = 1
}
