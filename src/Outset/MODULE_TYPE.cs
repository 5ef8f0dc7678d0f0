namespace Outset
{
    /// <summary>
    /// Module kinds.
    /// </summary>
    public enum MODULE_TYPE
    {
        VIP_TYPE = 1
    }
}
