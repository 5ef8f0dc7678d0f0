/// <summary>
/// Gift pack kinds.
/// </summary>
public enum PackageType
{
    Arms = 1
}
