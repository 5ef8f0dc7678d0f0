/// <summary>
/// What a unit does while it stays at a way point.
/// </summary>
public enum StayAction
{
    Default
}
