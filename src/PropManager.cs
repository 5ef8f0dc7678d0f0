/// <summary>
/// Battle props; PropType names the prop behind an explosion's damage.
/// </summary>
public static class PropManager
{
    public enum PropType
    {
        None,
        Bazooka
    }
}
