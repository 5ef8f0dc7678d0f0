/// <summary>
/// The player's per-day counters (table player_daily_stats).
/// </summary>
public class PlayerDailyStats
{
    public int ggacha_time;
    public int ggacha_count;
    public int dgacha_time;
    public int dgacha_count;
}
