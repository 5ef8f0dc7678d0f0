// Stand-in for Screen, SystemInfo, QualitySettings and Handheld: a fixed landscape phone whose settings keep what is set.
using System;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }

        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        private static int _width = 1920;
        private static int _height = 1080;

        public static int width
        {
            get { return _width; }
        }

        public static int height
        {
            get { return _height; }
        }

        public static float dpi
        {
            get { return 320f; }
        }

        public static bool fullScreen { get; set; } = true;

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static bool autorotateToPortrait { get; set; }

        public static bool autorotateToPortraitUpsideDown { get; set; }

        public static bool autorotateToLandscapeLeft { get; set; } = true;

        public static bool autorotateToLandscapeRight { get; set; } = true;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = _width, height = _height, refreshRate = 60 }; }
        }

        public static Rect safeArea
        {
            get { return new Rect(0f, 0f, _width, _height); }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            _width = width;
            _height = height;
            fullScreen = fullscreen;
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            SetResolution(width, height, fullscreen);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return "standin-device-0000000000000001"; }
        }

        public static string deviceModel
        {
            get { return "StandIn Phone"; }
        }

        public static string deviceName
        {
            get { return "StandIn"; }
        }

        public static DeviceType deviceType
        {
            get { return DeviceType.Handheld; }
        }

        public static string operatingSystem
        {
            get { return "Android OS 8.0.0 / API-26"; }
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

        public static string graphicsDeviceName
        {
            get { return "StandIn GPU"; }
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

        public static bool supportsVibration
        {
            get { return true; }
        }
    }

    public static class QualitySettings
    {
        private static int _level = 1;

        // the game's own quality levels
        public static string[] names
        {
            get { return new[] { "VeryLow", "Low", "High" }; }
        }

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            if (index >= 0 && index < names.Length)
            {
                _level = index;
            }
        }

        public static int asyncUploadBufferSize { get; set; } = 4;

        public static int asyncUploadTimeSlice { get; set; } = 2;

        public static int vSyncCount { get; set; } = 1;

        public static int antiAliasing { get; set; }

        public static int pixelLightCount { get; set; } = 1;

        public static float shadowDistance { get; set; } = 40f;
    }

    public static class Handheld
    {
        // no video is played: the call is logged and answers as if the movie ran to its end
        public static bool PlayFullScreenMovie(string path)
        {
            return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor)
        {
            return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path);
            return true;
        }

        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        OpenGLES2 = 8,
        OpenGLES3 = 11,
        Null = 4,
        Vulkan = 21
    }
}
