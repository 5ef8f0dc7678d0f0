/*
 * Throws an exception carrying a formatted message whenever a required condition is false.
 */
using System;

public class Assert
{
    public static void Be(bool condition, string msg, params object[] para)
    {
        if (!condition) {
            // The para values fill the {0}, {1} placeholders in msg.
            string s = string.Format(msg, para);
            throw new Exception(s);
        }
    }
}
