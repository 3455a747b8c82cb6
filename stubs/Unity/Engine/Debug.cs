// Stand-in for UnityEngine.Debug: log lines go to standard output; drawing does nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message) { Console.Out.WriteLine(prefix + (message ?? "Null")); }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        // The exception with its stack on one line.
        public static void LogException(Exception exception) { Write("Exception: ", exception.ToString().Replace("\r", "").Replace("\n", " | ")); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
