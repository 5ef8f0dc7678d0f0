using Outset;

/// <summary>
/// The player's rank and PVP standing (table player_pvp_rank) with display names.
/// </summary>
public class UserRankData
{
    public int pvpXp;
    public int pvpRank;
    public int rankXp;
    public int rankLevel;
    public int todayRankXp;
    public int todayPvpRankXp;
    public int todayWinTime;
    public int totalWinTime;
    public int killCount;
    public int deadCount;
    public string last20;

    public string RankName { get; private set; }

    public string PvpRankName { get; private set; }

    /// <summary>
    /// Names come from the texts "rank_<level>" and "pvp_rank_<rank>".
    /// </summary>
    public void Init()
    {
        RankName = Localization.Instance.GetText("rank_" + rankLevel);
        PvpRankName = Localization.Instance.GetText("pvp_rank_" + pvpRank);
    }

    public string DescRankLv()
    {
        return string.Format("Lv.{0}  {1}", rankLevel, rankXp);
    }

    public string DescPvpRankLv()
    {
        return string.Format("Lv.{0}  {1}", pvpRank, pvpXp);
    }
}
