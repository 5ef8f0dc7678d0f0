using System;
public class TimeUtil : UnityEngine.MonoBehaviour
{
    private static int _serverTS = 0;

    private static int _serverOffset = 0;

    public const int SecsInMin = 60;
    public const int SecsInHour = 60 * SecsInMin;
    public const int SecsInADay = 24 * SecsInHour;

    /// <summary>
    /// 设置服务器时间戳
    /// </summary>
    /// <param name="sts">Sts.</param>
    public static void SetServerTS(int sts)
    {
        // The offset is local UTC seconds minus server seconds. For example, a local clock at 1000
        // with the server at 990 gives an offset of 10, and later times subtract 10.
        _serverTS = sts;

        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
        TimeSpan span = DateTime.UtcNow - date;
        double localUTC = span.TotalSeconds;

        // 服务器偏移时间
        _serverOffset = (int)localUTC - _serverTS;

    }


    public static DateTime GetUtcTimeNow()
    {
        DateTime date = DateTime.UtcNow;
        // Device UTC shifted onto the server clock.
        date = date.AddSeconds(-_serverOffset);
        return date;
    }


    public static string ToDateTime(double time)
    {
        string s = string.Empty;
        // Formats seconds as minutes:seconds, padding only the seconds. For example, 125 gives
        // 2:05 and 3600 gives 60:00.
        double n = time / 60.0;
        int min = (int)n;
        int sec = (int)(time - min * 60.0);
        if (sec < 10)
        {
            string _sec = sec.ToString();
            _sec = "0" + sec;
            s = string.Format("{0}:{1}", min, _sec);
        }
        else
        {
            sec = (int)(time - min * 60.0);
            s = string.Format("{0}:{1}", min, sec);
        }
        return s;
    }
    /// <summary>
    /// 根据设备本地时间得到当前时间
    /// </summary>
    /// <returns>The local time now.</returns>
    public static DateTime GetLocalTimeNow()
    {
        DateTime date = DateTime.Now;
        // Device local time with the same server offset applied. The time zone still comes from
        // the device.
        date = date.AddSeconds(-_serverOffset);
        return date;
    }
    /// <summary>
    /// 根据设备当前时间得到创建角色的天数
    /// </summary>
    /// <returns>The create days.</returns>
    public static int GetCreateDays()
    {
        var cntTime = (int)GetLocalTS();
        var crtTime = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.create_time;
        var deltaTime = cntTime - crtTime;
        // Days are counted from 1, so the creation day itself is day 1. For example, 90000 seconds
        // after creation gives 2.
        var days = deltaTime/SecsInADay + 1;

        return days;
    }

    public static int GetCreateDaysHours()
    {
        var cntTime = (int)GetLocalTS();
        var crtTime = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.create_time;
        var deltaTime = cntTime - crtTime;
        // Hours past the last whole day. For example, 90000 seconds gives 1.
        var hours = deltaTime%SecsInADay/SecsInHour;

        return hours;
    }

    /// <summary>
    /// 对比当前的时候是否大于传进来时间，这个传进来的时间是以1970到现在的时间戳
    /// </summary>
    /// <returns>The local time ts.</returns>
    /// <param name="sts">Sts.</param>
    public static int CompareLocalTimeTs(int sts)
    {
        // Compares server-corrected UTC seconds against the given epoch timestamp. Returns 1 for
        // later, -1 for earlier and 0 for equal.
        int nowServerTime = (int)GetLocalTS();
        if (nowServerTime > sts)
        {
            return 1;
        }
        else if (nowServerTime < sts)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 根据设备本地时间(UTC)得到1970年到现在的时间戳
    /// </summary>
    /// <returns>The local TS.</returns>
    public static double GetLocalTS()
    {
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
        return (GetUtcTimeNow() - date).TotalSeconds;
    }

    /// <summary>
    /// 根据服务器时间戳(当前时间与时间纪元之间的秒数。)得到服务器的DateTime
    /// </summary>
    /// <returns>The server ts.</returns>
    /// <param name="sts">Sts.</param>
    public static DateTime GetServerTS(int sts)
    {
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
        date = date.AddSeconds(sts);
        return date;
    }

    /// <summary>
    /// 得到在一年中的第几天
    /// </summary>
    /// <returns>The day of year.</returns>
    public static int GetDayOfYear()
    {
        return GetUtcTimeNow().DayOfYear;
    }
    /// <summary>
    /// 得到在一月中的第几天
    /// </summary>
    /// <returns>The day of month.</returns>
    public static int GetDayOfMonth()
    {
        return GetUtcTimeNow().Day;
    }
    /// <summary>
    /// 得到在一年中的几月份
    /// </summary>
    /// <returns>The month.</returns>
    public static int GetMonth()
    {
        return GetUtcTimeNow().Month;
    }

    /// <summary>
    /// 得到现在的时间
    /// </summary>
    /// <returns></returns>
    /// <param name="since1970SecUtc">Since1970 sec UTC.</param>
    public static TimeSpan GetTimeSpanUtcNow(int since1970SecUtc)
    {
        DateTime prev = GetServerTS(since1970SecUtc);

        TimeSpan span = GetUtcTimeNow() - prev;
        return span;
    }

    /// <summary>
    /// 根据服务器服务器协调世界时(UTC)自 1970 年 1 月 1 日午夜以来经过的总秒数
    /// </summary>
    /// <returns>The remain time with since1970 sec UTC.</returns>
    /// <param name="since1970SecUtc">Since1970 sec UTC.</param>
    public static double GetRemainTimeWithSince1970SecUtc(int since1970SecUtc, int expireSec)
    {
        DateTime prev = GetServerTS(since1970SecUtc);

        TimeSpan span = GetUtcTimeNow() - prev;
        // A start time at or after now returns the full expireSec. Otherwise the remaining time is
        // clamped at 0.
        if (span.TotalSeconds <= 0.0)
            return expireSec;
        double remain = expireSec - span.TotalSeconds;
        if (remain <= 0.0)
            remain = 0.0;
        return remain;
    }

    /// <summary>
    /// 得到时区时间偏移
    /// </summary>
    /// <returns>The date time with time zone offset.</returns>
    /// <param name="offsetSec">Offset sec.</param>
    public static DateTime GetDateTimeWithTimeZoneOffset(int offsetSec)
    {
        DateTime date = GetUtcTimeNow();
        // The offset is applied to server-corrected UTC, so the result is a UTC-based DateTime
        // moved by offsetSec.
        date = date.AddSeconds(offsetSec);
        return date;
    }
}
