// Stand-in for UnityEngine.Input: keys and mouse buttons the host holds down for a while (Input.HoldKey).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the host's HoldKey calls press keys here. KeyCode keeps only a few of Unity's codes, at
    /// Unity's numbers.
    /// </summary>
    public enum KeyCode
    {
        Return = 13, Escape = 27, Space = 32, Alpha1 = 49, A = 97, D = 100, S = 115, W = 119,
        Keypad0 = 256, Keypad9 = 265, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, float> s_Held = new Dictionary<KeyCode, float>();
        static readonly Dictionary<KeyCode, float> s_New = new Dictionary<KeyCode, float>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        /// <summary>Host: the key (or KeyCode.Mouse0..) goes down on the next frame and is held for that many seconds of game time.</summary>
        public static void HoldKey(KeyCode key, float seconds) { lock (s_New) s_New[key] = seconds; }
        /// <summary>Host: the pointer position in screen pixels.</summary>
        public static Vector3 mousePosition { get; set; }

        internal static void Advance(float dt)
        {
            s_Down.Clear();
            foreach (KeyCode k in new List<KeyCode>(s_Held.Keys))
                if ((s_Held[k] -= dt) <= 0f) s_Held.Remove(k);
            lock (s_New)
            {
                foreach (KeyValuePair<KeyCode, float> p in s_New) { if (!s_Held.ContainsKey(p.Key)) s_Down.Add(p.Key); s_Held[p.Key] = p.Value; }
                s_New.Clear();
            }
        }
        internal static void Reset() { s_Held.Clear(); s_Down.Clear(); lock (s_New) s_New.Clear(); mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) { return s_Held.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

        // Unity's default input axes and buttons.
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        /// <summary>
        /// An unknown axis name gives 0 here, where Unity throws an ArgumentException. GetAxis
        /// returns this raw value without Unity's smoothing.
        /// </summary>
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
                default: return new KeyCode[0];
            }
        }
        /// <summary>
        /// An unknown button name gives false here, where Unity throws an ArgumentException.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return System.Array.Exists(Button(buttonName), GetKeyDown); }
    }
}
