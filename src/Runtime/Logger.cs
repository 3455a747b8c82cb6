namespace Logger
{
    /// <summary>
    /// Log channels; each writes one line to the Unity console.
    /// </summary>
    public static class Temp
    {
        public static void Write(string message)
        {
            UnityEngine.Debug.Log(message);
        }
    }

    public static class Debug
    {
        public static void Write(string message)
        {
            UnityEngine.Debug.Log(message);
        }
    }

    public static class Error
    {
        public static void Write(string message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
