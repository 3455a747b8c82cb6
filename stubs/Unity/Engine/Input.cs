// Stand-in for UnityEngine.Input: keys and mouse buttons the host holds down for a while (Input.HoldKey).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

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

    public static class Input
    {
        static readonly Dictionary<KeyCode, float> s_Held = new Dictionary<KeyCode, float>();
        static readonly Dictionary<KeyCode, float> s_New = new Dictionary<KeyCode, float>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();

        /// <summary>Host: the key (or KeyCode.Mouse0..) goes down on the next frame and is held for that many seconds of game time.</summary>
        public static void HoldKey(KeyCode key, float seconds) { lock (s_New) s_New[key] = seconds; }
        /// <summary>Host: the pointer position in screen pixels.</summary>
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported { get { return false; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }

        internal static void Advance(float dt)
        {
            s_Down.Clear(); s_Up.Clear();
            foreach (KeyCode k in new List<KeyCode>(s_Held.Keys))
                if ((s_Held[k] -= dt) <= 0f) { s_Held.Remove(k); s_Up.Add(k); }
            lock (s_New)
            {
                foreach (KeyValuePair<KeyCode, float> p in s_New) { if (!s_Held.ContainsKey(p.Key)) s_Down.Add(p.Key); s_Held[p.Key] = p.Value; }
                s_New.Clear();
            }
        }
        internal static void Reset() { s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); lock (s_New) s_New.Clear(); mousePosition = Vector3.zero; touches = new Touch[0]; }

        public static bool GetKey(KeyCode key) { return s_Held.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
        static KeyCode Parse(string name) { return System.Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None; }
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // Unity's default input axes and buttons.
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
                default: return 0f;
            }
        }
        static KeyCode[] Button(string name)
        {
            switch (name)
            {
                case "Submit": return new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space };
                case "Cancel": return new[] { KeyCode.Escape };
                case "Jump": return new[] { KeyCode.Space };
                case "Fire1": return new[] { KeyCode.LeftControl, KeyCode.Mouse0 };
                default: return new KeyCode[0];
            }
        }
        public static bool GetButton(string buttonName) { return System.Array.Exists(Button(buttonName), GetKey); }
        public static bool GetButtonDown(string buttonName) { return System.Array.Exists(Button(buttonName), GetKeyDown); }
        public static bool GetButtonUp(string buttonName) { return System.Array.Exists(Button(buttonName), GetKeyUp); }
    }
}
