/// <summary>
/// User role modules.
/// </summary>
public enum UserRoleModule
{
    Gate = 1
}
