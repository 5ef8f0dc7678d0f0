namespace Outset
{
    /// <summary>
    /// Weapon series.
    /// </summary>
    public enum WEAPON_SERIAL_TYPE
    {
        OUTMODE = 1
    }
}
