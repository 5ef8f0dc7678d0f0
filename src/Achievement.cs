/// <summary>
/// Achievement states as player_achivement.status stores them.
/// </summary>
public class Achievement
{
    public enum State
    {
        unfinished = 1,
        waitReward = 2,
        rewarded = 3
    }
}
