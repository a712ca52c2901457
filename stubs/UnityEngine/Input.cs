// Stand-in for the Unity engine: Input, Touch, TouchPhase. The host sets the state (Host.SetKey ...) between frames;
// a key or button change reads as Down/Up during the next frame only (Time.frameCount, counted at a frame's end, is
// already that frame's number).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal class State { public bool held; public int down = -1, up = -1; }

        internal static readonly Dictionary<KeyCode, State> keys = new Dictionary<KeyCode, State>();
        internal static readonly Dictionary<string, State> buttons = new Dictionary<string, State>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => keys.TryGetValue(key, out var s) && s.down == Time.frameCount;
        /// <summary>
        /// Reads the name as a KeyCode member name with case ignored, where Unity uses its own key
        /// names such as "up".
        /// </summary>
        public static bool GetKeyDown(string name) => GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
        public static bool GetKeyUp(KeyCode key) => keys.TryGetValue(key, out var s) && s.up == Time.frameCount;

        /// <summary>
        /// Buttons and axes never set read false and 0 here, while Unity throws ArgumentException
        /// for ones not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string name) => buttons.TryGetValue(name, out var s) && s.down == Time.frameCount;
        public static bool GetButtonUp(string name) => buttons.TryGetValue(name, out var s) && s.up == Time.frameCount;

        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static Touch[] touches => (Touch[])touchList.Clone();
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];

        internal static void Set<T>(Dictionary<T, State> states, T key, bool down)
        {
            if (!states.TryGetValue(key, out var s)) states[key] = s = new State();
            if (s.held == down) return;
            s.held = down;
            if (down) s.down = Time.frameCount; else s.up = Time.frameCount;
        }

        internal static void Clear()
        {
            keys.Clear(); buttons.Clear(); axes.Clear();
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
}
