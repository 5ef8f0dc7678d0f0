/// <summary>
/// Upgrade progress kept on a weapon's server data; the part upgrades track their own state.
/// </summary>
public class UpgradePhase
{
}
