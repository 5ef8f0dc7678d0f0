/// <summary>
/// Notices a way point sends to the agents that reach it.
/// </summary>
public enum WayPointTriggerType
{
    WPTT_CALL_BOMBMAN_TIMER
}
