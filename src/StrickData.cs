/// <summary>
/// A unit's strike: its kind, the points each blow takes off a target's stagger meter (value
/// times factor), and how long and how hard a staggered target suffers.
/// </summary>
public class StrickData
{
    public StrikeType sType;
    public float sValue;
    public float sValueFactor;
    public float sDamageFactor;
    public float sDuration;
}
