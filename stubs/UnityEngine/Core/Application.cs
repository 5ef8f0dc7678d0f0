// Stand-in for UnityEngine.Application: an Android player whose folders lie beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string _persistentDataPath;
        private static LogCallback _logHandlers;

        public static event LogCallback logMessageReceived
        {
            add { _logHandlers += value; }
            remove { _logHandlers -= value; }
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback h = _logHandlers;
            if (h != null)
            {
                h(condition, stackTrace, type);
            }
        }

        internal static void ResetHandlers()
        {
            _logHandlers = null;
        }

        /// <summary>
        /// Always Android here, whereas Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        // GAME_DATA_PATH when set, else a "PersistentData" folder beside the program
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(p))
                    {
                        p = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                    }
                    _persistentDataPath = Path.GetFullPath(p).TrimEnd('/', '\\');
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
        }

        // lets tests point the data folder elsewhere after start
        internal static void ResetPaths()
        {
            _persistentDataPath = null;
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string temporaryCachePath
        {
            get
            {
                string p = Path.Combine(persistentDataPath, "Cache");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>
        /// A fixed string here, whereas Unity gives the version set in the project's player
        /// settings.
        /// </summary>
        public static string version
        {
            get { return "1.0.4"; }
        }

        /// <summary>
        /// Always local network here, whereas Unity reports the device's current connection,
        /// including none.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static int targetFrameRate { get; set; } = -1;

        [Obsolete]
        public static string loadedLevelName
        {
            get { return Engine.CurrentScene; }
        }

        [Obsolete]
        public static void LoadLevel(string name)
        {
            Engine.RequestSceneLoad(name, false, false);
        }

        [Obsolete]
        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.RequestSceneLoad(name, true, false);
        }

        // the player stops after the current command
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Only logs the address here, whereas Unity opens it in the device's browser or handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }
}
