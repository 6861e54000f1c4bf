// Stand-in for UnityEngine.Input: plain values that the host or a test feeds (Set... methods); "down"/"up" last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static readonly HashSet<string> _held = new(), _down = new(), _up = new();
        static readonly Dictionary<string, float> _axes = new();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// These are fixed here: touch is never supported and a mouse is always present, whereas
        /// Unity reports the actual devices.
        /// </summary>
        public static bool touchSupported => false;
        public static bool mousePresent => true;
        public static bool multiTouchEnabled { get; set; }
        public static string inputString { get; set; } = "";
        public static bool anyKey => _held.Count > 0;
        public static bool anyKeyDown => _down.Count > 0;

        public static bool GetKey(KeyCode key) => _held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key.ToString());
        public static bool GetKeyUp(KeyCode key) => _up.Contains(key.ToString());
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// A button name that was never set is false here, whereas Unity throws an
        /// ArgumentException for a button that is not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) => _held.Contains("button:" + buttonName);
        public static bool GetButtonDown(string buttonName) => _down.Contains("button:" + buttonName);
        public static bool GetButtonUp(string buttonName) => _up.Contains("button:" + buttonName);
        /// <summary>
        /// An unknown axis gives 0 here, whereas Unity throws an ArgumentException; the fed value
        /// is also returned without Unity's sensitivity and gravity smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>
        /// Raw and smoothed axes are the same value here, since no smoothing is applied.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        /// <summary>Presses or releases a key (stand-in feed); GetKeyDown/GetKeyUp see it during the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed) => Set(key.ToString(), pressed);
        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);
        public static void SetButton(string buttonName, bool pressed) => Set("button:" + buttonName, pressed);
        public static void SetAxis(string axisName, float value) => _axes[axisName] = value;

        static void Set(string id, bool pressed)
        {
            if (pressed && _held.Add(id)) _down.Add(id);
            if (!pressed && _held.Remove(id)) _up.Add(id);
        }

        internal static void EndFrame() { _down.Clear(); _up.Clear(); }
        internal static void Reset()
        {
            EndFrame(); _held.Clear(); _axes.Clear();
            mousePosition = default; mouseScrollDelta = default; touches = new Touch[0]; inputString = "";
        }
    }
}
