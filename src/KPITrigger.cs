/// <summary>
/// In-battle happenings that advance daily tasks; each value is the DailyTask.type it counts for.
/// </summary>
public enum KPITrigger
{
    HEAD_KILL = 6,
    COMBO = 7,
    ACC_CATCH_HEAD = 8
}
