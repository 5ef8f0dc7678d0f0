/// <summary>
/// A boss's health panel; it works as any unit's panel and is hidden when the boss dies.
/// </summary>
public class BossUIAgent : UIAgent
{
}
