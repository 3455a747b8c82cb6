using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;

/// <summary>
/// Extension helpers for GameObjects, Transforms and byte arrays.
/// </summary>
public static class Extentions
{
    /// <summary>
    /// Searches all descendants, inactive ones included, depth first. Returns null when none has
    /// the name; logMissing then writes a warning.
    /// </summary>
    public static GameObject FindChildByName(this GameObject go, string name, bool logMissing = true)
    {
        Transform t = Find(go.transform, name);
        if (t == null)
        {
            if (logMissing)
                Debug.LogWarning(go.name + " has no child " + name);
            return null;
        }
        return t.gameObject;
    }

    static Transform Find(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
                return child;
            Transform found = Find(child, name);
            if (found != null)
                return found;
        }
        return null;
    }

    public static void DeleteAllChildren(this GameObject go)
    {
        for (int i = go.transform.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.Destroy(go.transform.GetChild(i).gameObject);
        }
    }

    public static void Reset(this Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }

    /// <summary>
    /// Local time of a timestamp in seconds since 1970-01-01 UTC.
    /// </summary>
    public static DateTime ConvertFromTimestamp(this long timestamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(timestamp).LocalDateTime;
    }

    /// <summary>
    /// GZip; Decompress reverses it.
    /// </summary>
    public static byte[] Compress(this byte[] bytes)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
            {
                gz.Write(bytes, 0, bytes.Length);
            }
            return ms.ToArray();
        }
    }

    public static byte[] Decompress(this byte[] bytes)
    {
        using (GZipStream gz = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
        using (MemoryStream ms = new MemoryStream())
        {
            gz.CopyTo(ms);
            return ms.ToArray();
        }
    }
}
