/// <summary>
/// Part kinds.
/// </summary>
public enum PartType
{
    PART_WEAPON = 0
}
