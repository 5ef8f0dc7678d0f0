/// <summary>
/// Sides a unit can belong to; ActorManager keeps one actor list per id.
/// </summary>
public enum GROUP_ID
{
    Enemy,
    LocalPlayer,
    Player,
    FriendlyForces,
    Lansquenet,
    AllPlayers,
    Executioner,
    Hostage,
    OfflinePlayer
}
