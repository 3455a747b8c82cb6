using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// When a load's bundle may be unloaded. Loads accept it; bundles stay loaded until Unload or
/// UnloadAll.
/// </summary>
public enum UnloadLevel
{
    None,
    Never,
    NoUnload,
    Short,
    Unload,
    UnLoad,
    UnloadManual,
    UnloadScene,
    UnloadAllLoadedObjects,
    UnusedAssets,
    AsScene,
    Scene,
    LevelPanel,
    InLoading,
    NextLoading,
    AfterFinishPlace,
    Destroy,
    OnExitApplication,
}

/// <summary>
/// One bundle being loaded, as reported to OnBeginLoadAssetBundle.
/// </summary>
public class AssetBundleLoader
{
    public string bundleName;
    public int progressType;
}

/// <summary>
/// Loads assets from the bundles under Application.streamingAssetsPath. A bundle is loaded once
/// and kept; an asynchronous load finishes on a later frame.
/// </summary>
public class ResourceLoader : MonoBehaviour
{
    public static ResourceLoader Instance;

    /// <summary>
    /// Bundles are named as the code names them.
    /// </summary>
    public static string bundleExtension = "";

    public Action<string, float> OnLoading;
    public Action<AssetBundleLoader> OnBeginLoadAssetBundle;
    public Action<Queue<AssetBundleLoader>> OnEndLoadAssetBundle;

    readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    readonly Dictionary<string, Action> registered = new Dictionary<string, Action>();
    readonly Queue<AssetBundleLoader> loaders = new Queue<AssetBundleLoader>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Bundle names are lower case, as Unity names bundles.
    /// </summary>
    static string Key(string bundle)
    {
        return bundle.ToLowerInvariant();
    }

    AssetBundle LoadBundle(string bundleName)
    {
        string key = Key(bundleName);
        AssetBundle bundle;
        if (!bundles.TryGetValue(key, out bundle))
        {
            bundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/" + key);
            if (bundle != null)
            {
                bundles[key] = bundle;
                Action onLoaded;
                if (registered.TryGetValue(key, out onLoaded))
                {
                    registered.Remove(key);
                    onLoaded();
                }
            }
        }
        return bundle;
    }

    T Load<T>(string bundleName, string asset) where T : UnityEngine.Object
    {
        AssetBundle bundle = LoadBundle(bundleName);
        T o = bundle != null ? bundle.LoadAsset<T>(asset) : null;
        if (o == null)
            Debug.LogWarning("asset not found: " + bundleName + "/" + asset);
        return o;
    }

    public T LoadAsset<T>(string bundle, string asset, UnloadLevel level = UnloadLevel.None) where T : UnityEngine.Object
    {
        return Load<T>(bundle, asset);
    }

    public GameObject LoadClone(string bundle, string asset, UnloadLevel level)
    {
        GameObject prefab = Load<GameObject>(bundle, asset);
        return prefab != null ? Instantiate(prefab) : null;
    }

    public void LoadAssetAsyn<T>(string bundle, string asset, Action<T> callback, int priority = 0, UnloadLevel level = UnloadLevel.None, bool keep = false) where T : UnityEngine.Object
    {
        StartCoroutine(LoadAsyn(bundle, priority, () => callback(Load<T>(bundle, asset))));
    }

    public void LoadAssetAsyn<T>(string bundle, string asset, Action<T> callback, UnloadLevel resLoadLevel) where T : UnityEngine.Object
    {
        LoadAssetAsyn(bundle, asset, callback, 0, resLoadLevel);
    }

    public void LoadAssetAsyn(string bundle, string asset, Action<Sprite> callback, int priority = 0, UnloadLevel level = UnloadLevel.None, bool keep = false)
    {
        LoadAssetAsyn<Sprite>(bundle, asset, callback, priority, level, keep);
    }

    /// <summary>
    /// The callback gets the clone; it is not called when the prefab is missing.
    /// </summary>
    public void LoadCloneAsyn(string bundle, string asset, Action<GameObject> callback, int priority = 0, UnloadLevel level = UnloadLevel.None, bool keep = false)
    {
        StartCoroutine(LoadAsyn(bundle, priority, () =>
        {
            GameObject go = LoadClone(bundle, asset, level);
            if (go != null)
                callback(go);
        }));
    }

    public void LoadCloneAsyn(string bundle, string asset, Action<GameObject> callback, UnloadLevel loadAssetLevel)
    {
        LoadCloneAsyn(bundle, asset, callback, 0, loadAssetLevel);
    }

    /// <summary>
    /// Loads the bundle, then the Unity scene of that name; the callback gets the scene name.
    /// </summary>
    public void LoadSceneAsyn(string bundle, string scene, Action<string> callback, int progressType = 0, UnloadLevel level = UnloadLevel.None, bool keep = false)
    {
        StartCoroutine(LoadScene(bundle, scene, progressType, callback));
    }

    IEnumerator LoadScene(string bundle, string scene, int progressType, Action<string> callback)
    {
        yield return LoadAsyn(bundle, progressType, () => LoadBundle(bundle), () => UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene));
        callback(scene);
    }

    /// <summary>
    /// Calls back once the bundle is loaded, at once if it is; otherwise the bundle is loaded now.
    /// The callback gets no asset.
    /// </summary>
    public void RegisterAsset<T>(string bundle, Action<T> callback) where T : UnityEngine.Object
    {
        string key = Key(bundle);
        if (bundles.ContainsKey(key))
        {
            callback(null);
            return;
        }
        Action onLoaded;
        registered.TryGetValue(key, out onLoaded);
        registered[key] = onLoaded + (() => callback(null));
        StartCoroutine(LoadAsyn(bundle, 0, () => LoadBundle(bundle)));
    }

    /// <summary>
    /// On the next frame done loads the bundle and the asset. A bundle not loaded before is
    /// reported to OnBeginLoadAssetBundle at the start and to OnLoading and OnEndLoadAssetBundle
    /// once done (and the operation then starts, a scene's load) has run; such loads run one at a
    /// time in the order asked.
    /// </summary>
    IEnumerator LoadAsyn(string bundle, int progressType, Action done, Func<AsyncOperation> then = null)
    {
        AssetBundleLoader loader = null;
        if (!bundles.ContainsKey(Key(bundle)))
        {
            loader = new AssetBundleLoader { bundleName = bundle, progressType = progressType };
            loaders.Enqueue(loader);
            if (OnBeginLoadAssetBundle != null)
                OnBeginLoadAssetBundle(loader);
        }
        yield return null;
        while (loader != null && loaders.Peek() != loader)
            yield return null;
        try
        {
            done();
            if (then != null)
                yield return then();
        }
        finally
        {
            if (loader != null)
                loaders.Dequeue();
        }
        if (loader != null)
        {
            if (OnLoading != null)
                OnLoading("100%", 1f);
            if (OnEndLoadAssetBundle != null)
                OnEndLoadAssetBundle(loaders);
        }
    }

    public static void Unload(string bundleName, bool unloadAllLoadedObjects)
    {
        string key = Key(bundleName);
        AssetBundle bundle;
        if (Instance.bundles.TryGetValue(key, out bundle))
        {
            Instance.bundles.Remove(key);
            bundle.Unload(unloadAllLoadedObjects);
        }
    }

    /// <summary>
    /// Drops every bundle; what was loaded from them stays in use.
    /// </summary>
    public static void UnloadAll()
    {
        foreach (AssetBundle bundle in Instance.bundles.Values)
        {
            bundle.Unload(false);
        }
        Instance.bundles.Clear();
    }
}
