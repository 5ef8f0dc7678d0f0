// Stand-in for UnityEngine.Input: keys come from the player's `key` command; no mouse, touches or axes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public float deltaTime { get; set; }

        public int tapCount { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        private static readonly List<KeyCode> _pressed = new List<KeyCode>();

        // the key is down during the next frame and up in the one after
        internal static void PressKey(KeyCode key)
        {
            _pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            _down.Clear();
            _up.Clear();
            foreach (KeyCode k in _held)
            {
                _up.Add(k);
            }
            _held.Clear();
            foreach (KeyCode k in _pressed)
            {
                _down.Add(k);
                _held.Add(k);
                _up.Remove(k);
            }
            _pressed.Clear();
        }

        internal static void Reset()
        {
            _down.Clear();
            _held.Clear();
            _up.Clear();
            _pressed.Clear();
        }

        public static bool GetKey(KeyCode key)
        {
            return _held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return _up.Contains(key);
        }

        public static bool GetKey(string name)
        {
            return GetKey(Parse(name));
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(Parse(name));
        }

        public static bool GetKeyUp(string name)
        {
            return GetKeyUp(Parse(name));
        }

        private static KeyCode Parse(string name)
        {
            KeyCode k;
            return Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
        }

        public static bool anyKey
        {
            get { return _held.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return _down.Count > 0; }
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static bool multiTouchEnabled { get; set; } = true;

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            return 0f;
        }

        public static bool GetButton(string buttonName)
        {
            return false;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return false;
        }

        public static bool GetButtonUp(string buttonName)
        {
            return false;
        }

        public static Vector3 acceleration
        {
            get { return Vector3.zero; }
        }
    }
}
