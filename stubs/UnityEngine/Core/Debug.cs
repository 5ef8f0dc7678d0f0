// Stand-in for UnityEngine.Debug: prints each message as a line on the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        [ThreadStatic]
        private static bool _inHandler;

        public static bool isDebugBuild
        {
            get { return false; }
        }

        internal static void Write(LogType type, string message, string stackTrace)
        {
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : "Error: ";
            Console.Out.WriteLine(prefix + message);
            Raise(message, stackTrace, type);
        }

        private static void Raise(string message, string stackTrace, LogType type)
        {
            if (_inHandler)
            {
                return;
            }
            _inHandler = true;
            try
            {
                Application.RaiseLog(message, stackTrace ?? "", type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                _inHandler = false;
            }
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Write(LogType.Log, Text(message), null);
        }

        public static void Log(object message, Object context)
        {
            Write(LogType.Log, Text(message), null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message), null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), null);
        }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null)
            {
                return;
            }
            // the console gets the whole exception, inner ones included; handlers get Unity's condition and trace
            Console.Out.WriteLine("Exception: " + exception);
            Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
    }
}
