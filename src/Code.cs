/// <summary>
/// Service result codes.
/// </summary>
public enum Code
{
    OK = 0,
    DB_ERROR = 1,
    ARG_ERROR = 10000,
    PARAM_ERROR1101 = 1101
}
