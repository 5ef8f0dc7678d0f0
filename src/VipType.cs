/// <summary>
/// VIP card kinds.
/// </summary>
public enum VipType
{
    None = 0,
    Week = 1,
    Month = 2,
    Year = 3,
    Test = 4
}
