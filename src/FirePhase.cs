/// <summary>
/// Whether the weapon manager can fire: ready, or switching guns.
/// </summary>
public enum FirePhase
{
    Standing,
    Switching
}
