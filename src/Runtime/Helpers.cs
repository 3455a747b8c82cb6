using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Files under Application.persistentDataPath, named by key.
/// </summary>
public static class FileHelp
{
    public static void SaveByte(string key, byte[] bytes)
    {
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, key), bytes);
    }

    /// <summary>
    /// Returns null when there is no such file. What SaveByte stored is compressed
    /// (byte[].Compress), so it is handed back decompressed.
    /// </summary>
    public static byte[] Read(string key)
    {
        string path = Path.Combine(Application.persistentDataPath, key);
        if (!File.Exists(path))
            return null;
        return File.ReadAllBytes(path).Decompress();
    }
}

public static class CryptoHelp
{
    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 text followed by key.
    /// </summary>
    public static string MD5(string text, string key)
    {
        return MD5(Encoding.UTF8.GetBytes(text + key));
    }

    public static string MD5(byte[] bytes)
    {
        return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(bytes)).ToLowerInvariant();
    }
}

public static class RandomEvent
{
    static readonly System.Random random = new System.Random();

    /// <summary>
    /// An integer from min up to but not including max.
    /// </summary>
    public static int Random(int min, int max)
    {
        return random.Next(min, max);
    }
}

public static class GameHelp
{
    public static void ChangeLayersRecursively(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        for (int i = 0; i < t.childCount; i++)
        {
            ChangeLayersRecursively(t.GetChild(i), layer);
        }
    }

    /// <summary>
    /// Materials from bundles need their shaders found again only inside the editor; a player
    /// has nothing to do.
    /// </summary>
    public static void ResetMaterialInEditor(GameObject go)
    {
    }
}

public static class Constant
{
    public enum SceneObjectsType
    {
        Box = (int)Proto.GameModel.SceneObjectCategory.宝箱类,
    }
}

public static class ConstDefine
{
    /// <summary>
    /// The side a wall collider faces; the named sides are the same values as the axis ones.
    /// </summary>
    public enum wallTranslation
    {
        xPositive,
        xNegative,
        zPositive,
        zNegative,
        左侧 = xPositive,
        右侧 = xNegative,
        正视0 = zPositive,
    }
}
