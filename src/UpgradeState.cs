/// <summary>
/// State of a timed part upgrade.
/// </summary>
public enum UpgradeState
{
    Processing = 0,
    TimeEnd = 1,
    CompletedUpgrade = 2
}
