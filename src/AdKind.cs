/// <summary>
/// Advertising table ids of the store's free-video rewards.
/// </summary>
public enum AdKind
{
    lack_of_diamond = 10,
    lack_of_gold = 11
}
