using System;

namespace Outset
{
    /// <summary>
    /// Number formats of the stat labels: whole numbers, decimals (up to two places) and percents,
    /// the Multiply100 forms taking fractions (0.25 gives 25). withSign puts "+" before a positive
    /// value.
    /// </summary>
    public static class ConvertUtil
    {
        public static string ConvertIntString(float value, bool withSign = false)
        {
            return Sign(value, withSign) + ((int)Math.Round(value)).ToString();
        }

        public static string ConvertFloatString(float value, bool withSign = false)
        {
            return Sign(value, withSign) + value.ToString("0.##");
        }

        public static string ConvertFloatStringMultiply100(float value, bool withSign = false)
        {
            return ConvertFloatString(value * 100f, withSign);
        }

        public static string ConvertPercentString(float value, bool withSign = false)
        {
            return ConvertFloatString(value, withSign) + "%";
        }

        public static string ConvertPercentStringMultiply100(float value, bool withSign = false)
        {
            return ConvertFloatString(value * 100f, withSign) + "%";
        }

        private static string Sign(float value, bool withSign)
        {
            return withSign && value > 0 ? "+" : string.Empty;
        }
    }
}
