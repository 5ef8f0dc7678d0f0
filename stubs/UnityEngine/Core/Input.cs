// Stand-in for UnityEngine.Input: keys come from the player's `key` command; no mouse, touches or axes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }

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

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        /// <summary>
        /// This is always zero here, and touchCount is always 0. Unity reports the pointer position
        /// and the current touches.
        /// </summary>
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }
}
