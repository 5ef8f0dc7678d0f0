/// <summary>
/// How a level stage ends when the route moves on.
/// </summary>
public enum StageType
{
    Pass
}
