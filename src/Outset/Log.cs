/*
 * Prefixes each message with its level letter in brackets, such as [W], and sends every level
 * through UnityEngine.Debug.Log.
 */
namespace Outset
{
    /// <summary>
    /// Formatted log lines: D for debug, W for warnings, E for errors; D can tint its line.
    /// </summary>
    public static class Log
    {
        public enum Color
        {
            red,
            lightblue
        }

        public static void D(string format, params object[] args)
        {
            Write("D", Format(format, args));
        }

        public static void D(Color color, string format, params object[] args)
        {
            // The enum name becomes the tag value, so Color.lightblue wraps the formatted text in
            // <color=lightblue> tags.
            Write("D", "<color=" + color + ">" + Format(format, args) + "</color>");
        }

        public static void W(string format, params object[] args)
        {
            Write("W", Format(format, args));
        }

        public static void E(string format, params object[] args)
        {
            Write("E", Format(format, args));
        }

        private static string Format(string format, object[] args)
        {
            // A call without arguments returns the text untouched, so braces in a plain message
            // need no escaping. With arguments, a stray brace makes string.Format throw
            // FormatException.
            if (args == null || args.Length == 0)
            {
                return format;
            }
            return string.Format(format, args);
        }

        private static void Write(string level, string text)
        {
            UnityEngine.Debug.Log("[" + level + "] " + text);
        }
    }
}
