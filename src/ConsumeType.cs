/// <summary>
/// Currencies spent.
/// </summary>
public enum ConsumeType
{
    CONSUME_TYPE_GOLD = 1,
    CONSUME_TYPE_DIAMOND = 2
}
