/// <summary>
/// State of a TimeManager countdown: running, or run out.
/// </summary>
public enum TimeState
{
    Update,
    Complete
}
