// Stand-in for Unity's Application, Screen, SystemInfo, PlayerPrefs, Random and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        static string s_Repo, s_Persistent;
        // The repository: walk up from the program until src/Assets exists (UNITY_ASSETS overrides src/Assets).
        static string Repo
        {
            get
            {
                if (s_Repo != null) return s_Repo;
                for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets"))) return s_Repo = d.FullName;
                return s_Repo = Directory.GetCurrentDirectory();
            }
        }
        static string AssetsFolder { get { return Environment.GetEnvironmentVariable("UNITY_ASSETS") ?? Path.Combine(Repo, "src", "Assets"); } }

        /// <summary>The platform the code sees; LinuxPlayer unless the host sets another.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string dataPath { get { return AssetsFolder; } }
        public static string streamingAssetsPath { get { return Path.Combine(AssetsFolder, "StreamingAssets"); } }
        /// <summary>Set by the host or tests; default &lt;repo&gt;/PersistentData, created when first asked for.</summary>
        public static string persistentDataPath
        {
            get { string p = s_Persistent ?? Path.Combine(Repo, "PersistentData"); Directory.CreateDirectory(p); return p; }
            set { s_Persistent = value; PlayerPrefs.Reload(); }
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "stand-in-device-" + Environment.MachineName.ToLowerInvariant(); } }
    }

    // Kept as key=value lines (values escaped) in PlayerPrefs.txt under persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                    foreach (string line in System.IO.File.ReadAllLines(File))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) s_Values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
                    }
                return s_Values;
            }
        }
        internal static void Reload() { s_Values = null; }
        static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }
        /// <summary>
        /// Each set rewrites the whole file at once, unlike Unity, which keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return int.TryParse(Get(key), out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void Save()
        {
            System.IO.File.WriteAllLines(File, Values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
        /// <summary>
        /// The result can never equal max, as NextDouble stays below 1, unlike Unity's float Range,
        /// which includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
    }

    public struct LayerMask
    {
        // Unity's built-in layers and the project's own (the names the code asks for).
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "effect", "grid", "ground", "obstacle", "player", "sceneObject", "selectGround", "terrain",
            "ui3d", "wall", "waterBottom", "waterWall", "", "", "", "", "", "", "", "", "", "", "", ""
        };
        public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName) is int i && layerName.Length > 0 ? i : -1; }
    }
}
