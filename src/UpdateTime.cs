/// <summary>
/// One countdown of TimeManager: its id (Constant.*TimeID), the UTC second it ends at and its
/// state.
/// </summary>
public class UpdateTime
{
    public int TimeID;
    public int endTime;
    public TimeState timeState;

    public UpdateTime(int timeId, int endTime)
    {
        this.TimeID = timeId;
        this.endTime = endTime;
        this.timeState = TimeState.Update;
    }

    /// <summary>
    /// Seconds left, 0 once run out.
    /// </summary>
    public int GetOverTime()
    {
        int left = endTime - TimeManager.Instance.NowSeconds;
        return left > 0 ? left : 0;
    }
}
