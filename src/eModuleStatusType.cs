/// <summary>
/// player_module_status types.
/// </summary>
public enum eModuleStatusType
{
    SignInfo = 401,
    AcAwardInfo = 402
}
