// Stand-in for Screen, SystemInfo, QualitySettings and Handheld: a fixed landscape phone whose settings keep what is set.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Always 1920 here and 1080 for height, whereas Unity reports the current screen or window
        /// size in pixels, which changes with the device and resolution.
        /// </summary>
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }

        public static bool fullScreen { get; set; } = true;

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>
    /// Each value is fixed in this stub, whereas Unity reads these from the hardware it runs on.
    /// </summary>
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return "standin-device-0000000000000001"; }
        }

        public static int systemMemorySize
        {
            get { return 4096; }
        }

        public static int processorCount
        {
            get { return 8; }
        }

        public static int processorFrequency
        {
            get { return 2000; }
        }

        public static string processorType
        {
            get { return "ARM64 FP ASIMD AES"; }
        }

        public static UnityEngine.Rendering.GraphicsDeviceType graphicsDeviceType
        {
            get { return UnityEngine.Rendering.GraphicsDeviceType.OpenGLES3; }
        }

        public static string graphicsDeviceVendor
        {
            get { return "StandIn"; }
        }

        public static string graphicsDeviceVersion
        {
            get { return "OpenGL ES 3.2"; }
        }

        public static int graphicsMemorySize
        {
            get { return 1024; }
        }
    }

    public static class QualitySettings
    {
        // the game's own quality levels
        public static string[] names
        {
            get { return new[] { "VeryLow", "Low", "High" }; }
        }

        // Nothing is drawn, so the level changes nothing.
        public static void SetQualityLevel(int index)
        {
        }

        public static int asyncUploadBufferSize { get; set; } = 4;

        public static int asyncUploadTimeSlice { get; set; } = 2;
    }

    public static class Handheld
    {
        // no video is played: the call is logged and answers as if the movie ran to its end
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path);
            return true;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        Null = 4,
        OpenGLES3 = 11
    }
}
