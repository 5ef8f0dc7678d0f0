using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// Small helpers of the local services: UTC clock values and request parameter parsing.
    /// </summary>
    public static class ToolUtil
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static int getNowUtcSeconds()
        {
            return (int)(DateTime.UtcNow - Epoch).TotalSeconds;
        }

        /// <summary>
        /// Today's day of the year (1-366) by the device's UTC clock.
        /// </summary>
        public static int getUTCDayNumOfYear()
        {
            return DateTime.UtcNow.DayOfYear;
        }

        /// <summary>
        /// Today's day of the year by the server's clock (NetTimeService); fail gets the device's
        /// UTC day when the answer cannot be read.
        /// </summary>
        public static void getTodayNumOfYearAtNet(Action<int> succ, Action<int> fail)
        {
            NetTimeService.Instance.GetNetTime(time =>
            {
                DateTime netTime;
                if (DateTime.TryParse(time, out netTime))
                {
                    succ(netTime.DayOfYear);
                }
                else
                {
                    fail(getUTCDayNumOfYear());
                }
            }, code => fail(getUTCDayNumOfYear()));
        }

        public static bool isEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// "a=1,b=2" gives {a: 1, b: 2}; a repeated key keeps its last value.
        /// </summary>
        public static Dictionary<string, string> SplitByEquals(string value)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(value))
            {
                return result;
            }
            foreach (string pair in value.Split(','))
            {
                int index = pair.IndexOf('=');
                if (index > 0)
                {
                    result[pair.Substring(0, index).Trim()] = pair.Substring(index + 1).Trim();
                }
            }
            return result;
        }
    }
}
