/// <summary>
/// How TimeCountDown writes the remaining time: hours:minutes:seconds, days, or days with
/// hours and minutes (and seconds).
/// </summary>
public enum TimeDisplayType
{
    h_m_s,
    d,
    d_h_m,
    d_h_m_s
}
