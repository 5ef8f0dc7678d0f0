// Stand-in for UnityEngine.Time: every frame advances a fixed 1/30 s of real time, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        // the fixed length of one frame of the stand-in
        internal const float FrameSeconds = 1f / 30f;

        private static int _frameCount;
        private static float _time;
        private static float _unscaledTime;
        private static float _deltaTime;
        private static float _unscaledDeltaTime;
        private static float _fixedTime;
        private static float _timeScale = 1f;
        private static float _fixedDeltaTime = 0.02f;

        public static int frameCount
        {
            get { return _frameCount; }
        }

        public static float time
        {
            get { return _time; }
        }

        // inside FixedUpdate deltaTime answers the fixed step, as in Unity
        internal static bool InFixedStep;

        public static float deltaTime
        {
            get { return InFixedStep ? _fixedDeltaTime : _deltaTime; }
        }


        public static float unscaledTime
        {
            get { return _unscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return _unscaledDeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            // This only advances by the fixed frame length in Advance, unlike Unity, where it is
            // wall-clock time that also moves within a frame.
            get { return _unscaledTime; }
        }

        public static float fixedTime
        {
            get { return _fixedTime; }
        }

        public static float fixedDeltaTime
        {
            get { return _fixedDeltaTime; }
            set { _fixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            _frameCount++;
            _unscaledDeltaTime = FrameSeconds;
            _unscaledTime += FrameSeconds;
            _deltaTime = FrameSeconds * _timeScale;
            _time += _deltaTime;
        }

        internal static void StepFixed()
        {
            _fixedTime += _fixedDeltaTime;
        }

        internal static void Reset()
        {
            _frameCount = 0;
            _time = 0f;
            _unscaledTime = 0f;
            _deltaTime = 0f;
            _unscaledDeltaTime = 0f;
            _fixedTime = 0f;
            _timeScale = 1f;
            _fixedDeltaTime = 0.02f;
        }
    }
}
