using System;
using System.Globalization;

/// <summary>
/// Answers the current time for the EP timer and the daily checks. No time server exists in the
/// game, so the device clock answers, as "yyyy-MM-dd HH:mm:ss" (what DateTime.Parse reads back).
/// </summary>
public class NetTimeService
{
    private static NetTimeService _instance = null;
    public static NetTimeService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NetTimeService();
            }
            return _instance;
        }
    }

    public void GetNetTime(Action<string> succ, Action<int> fail = null)
    {
        string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        if (succ != null)
        {
            succ(time);
        }
    }
}
