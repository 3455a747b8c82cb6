// Stand-in for Unity's asset loading: a bundle is a folder, a GameObject asset is a text prefab file (DESIGN.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly int m_DoneFrame = Time.frameCount + 1;
        Action m_Finish;
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;

        internal AsyncOperation(Action finish) { m_Finish = finish; PlayerLoop.s_Operations.Add(this); }
        internal void Tick()
        {
            // An operation finishes on the first tick from the frame after it was made, however
            // much it loads, and has no progress value along the way, unlike Unity, whose loads
            // last as long as the work and report progress.
            if (Time.frameCount < m_DoneFrame) return;
            if (!allowSceneActivation) return;
            PlayerLoop.s_Operations.Remove(this);
            m_Finish?.Invoke();
            isDone = true;
            completed?.Invoke(this);
        }
    }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        readonly string m_Folder;
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        AssetBundle(string folder) { m_Folder = folder; name = Path.GetFileName(folder.TrimEnd('/', '\\')); }

        public static AssetBundle LoadFromFile(string path)
        {
            string full = Path.GetFullPath(path);
            // A bundle of art alone has no folder: it loads empty, and its assets are blank placeholders.
            if (s_Loaded.Exists(b => b.m_Folder == full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            // Nothing checks that the path exists, so a missing file still gives a bundle, unlike
            // Unity, which logs an error and returns null.
            AssetBundle bundle = new AssetBundle(full);
            s_Loaded.Add(bundle);
            return bundle;
        }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (AssetBundle b in s_Loaded.ToArray()) b.Unload(unloadAllObjects); }

        public void Unload(bool unloadAllLoadedObjects)
        {
            s_Loaded.Remove(this);
            if (unloadAllLoadedObjects) foreach (Object o in m_Assets.Values) DestroyImmediate(o);
            m_Assets.Clear();
            m_Destroyed = true;
        }

        internal static GameObject SceneContent(string scene)
        {
            AssetBundle b = s_Loaded.Find(x => !x.m_Destroyed && x.Contains(scene));
            return b == null ? null : b.LoadAsset<GameObject>(scene);
        }

        public bool Contains(string name) { return File.Exists(FileOf(name, ".prefab")) || File.Exists(FileOf(name, ".txt")); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            string key = type.FullName + ":" + Path.GetFileNameWithoutExtension(name).ToLowerInvariant();
            if (m_Assets.TryGetValue(key, out Object o) && o) return o;
            o = Load(m_Folder, name, type);
            if (o != null) m_Assets[key] = o;
            return o;
        }

        string FileOf(string name, string ext) { return Path.Combine(m_Folder, Path.GetFileNameWithoutExtension(name) + ext); }

        // Prefab file -> inactive-in-scene template; .txt/.bytes -> TextAsset; otherwise a blank placeholder named after the asset.
        internal static Object Load(string folder, string name, Type type)
        {
            string bare = Path.GetFileNameWithoutExtension(name);
            string prefab = FindFile(folder, bare, ".prefab"), text = FindFile(folder, bare, ".txt") ?? FindFile(folder, bare, ".bytes");
            if (type.IsAssignableFrom(typeof(GameObject)) && prefab != null) return Prefab.Parse(prefab);
            if (typeof(Component).IsAssignableFrom(type)) return prefab != null ? Prefab.Parse(prefab).GetComponent(type) : null;
            if (type.IsAssignableFrom(typeof(TextAsset)) && text != null) return new TextAsset(File.ReadAllBytes(text)) { name = bare };
            if (type == typeof(GameObject) || type == typeof(TextAsset)) return null;
            // Here other types get a blank object named after the asset even when the folder has
            // no such file, where Unity's LoadAsset gives null for a name not in the bundle.
            return Placeholder(type == typeof(Object) ? typeof(Object) : type, bare);
        }
        static string FindFile(string folder, string bare, string ext)
        {
            string path = Path.Combine(folder, bare + ext);
            if (File.Exists(path)) return path;
            if (!Directory.Exists(folder)) return null;
            return Directory.GetFiles(folder, "*" + ext).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), bare, StringComparison.OrdinalIgnoreCase));
        }
        internal static Object Placeholder(Type type, string name)
        {
            Object o;
            if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture))
            {
                Texture2D tex = new Texture2D(64, 64) { name = name };
                o = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f)) : tex;
            }
            else if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    // Reads a prefab file: one GameObject a line, two spaces of indent a level, `Name: Component, Component "text"`;
    // a `layer=NAME` item sets the object's layer, `scale=X Y Z` its local scale (a ground box that taps must hit),
    // `inactive` starts the object inactive (as the editor saves an object the code shows later),
    // `onValueChanged=NAME.SetActive` a call set up in the inspector: that method of the object NAME (in its own
    // children first), given the event's argument; a `{...}` item the components' serialized fields, as Unity's
    // JsonUtility writes them (public fields by name, enums as numbers).
    static class Prefab
    {
        struct Line { public int depth; public string name, text, layer, fields; public bool inactive; public Vector3? scale; public List<Type> types; public List<string> calls; }
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly JsonSerializerOptions s_Fields = new JsonSerializerOptions { IncludeFields = true };

        internal static GameObject Parse(string file)
        {
            List<Line> lines = new List<Line>();
            int n = 0;
            foreach (string raw in File.ReadAllLines(file))
            {
                n++;
                if (raw.Trim().Length == 0) continue;
                Line l = new Line { depth = (raw.Length - raw.TrimStart(' ').Length) / 2, types = new List<Type>() };
                string s = raw.Trim();
                int colon;
                if (s.StartsWith("\"")) { int q = s.IndexOf('"', 1); l.name = s.Substring(1, q - 1); colon = s.IndexOf(':', q); }
                else { colon = s.IndexOf(':'); l.name = (colon < 0 ? s : s.Substring(0, colon)).Trim(); }
                string rest = colon < 0 ? "" : s.Substring(colon + 1);
                int brace = rest.IndexOf('{');
                if (brace >= 0) { int end = rest.LastIndexOf('}'); l.fields = rest.Substring(brace, end - brace + 1); rest = rest.Remove(brace, end - brace + 1); }
                int quote = rest.IndexOf('"');
                if (quote >= 0) { int end = rest.LastIndexOf('"'); l.text = rest.Substring(quote + 1, end - quote - 1); rest = rest.Remove(quote, end - quote + 1); }
                foreach (string c in rest.Split(','))
                {
                    if (c.Trim().Length == 0) continue;
                    if (c.Trim().StartsWith("layer=")) { l.layer = c.Trim().Substring(6); continue; }
                    if (c.Trim() == "inactive") { l.inactive = true; continue; }
                    if (c.Trim().StartsWith("scale=")) { float[] v = c.Trim().Substring(6).Split(' ').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray(); l.scale = new Vector3(v[0], v[1], v[2]); continue; }
                    if (c.Contains("=")) { (l.calls = l.calls ?? new List<string>()).Add(c.Trim()); continue; }
                    Type t = FindType(c.Trim());
                    if (t == null) Debug.LogError(file + "(" + n + "): no component type " + c.Trim());
                    else l.types.Add(t);
                }
                lines.Add(l);
            }
            bool ui = lines.Exists(l => l.types.Exists(NeedsRect));
            GameObject root = null;
            List<GameObject> stack = new List<GameObject>();
            List<KeyValuePair<GameObject, string>> calls = new List<KeyValuePair<GameObject, string>>();
            GameObject.s_CreatingTemplate = true;
            try
            {
                foreach (Line l in lines)
                {
                    GameObject go = new GameObject(l.name);
                    if (ui) go.AddComponent<RectTransform>();
                    if (l.layer != null) go.layer = LayerMask.NameToLayer(l.layer);
                    if (l.scale != null) go.transform.localScale = l.scale.Value;
                    if (l.inactive) go.SetActive(false);
                    foreach (Type t in l.types) go.AddComponent(t);
                    if (l.fields != null)
                        using (JsonDocument json = JsonDocument.Parse(l.fields))
                            foreach (Component c in go.GetComponents<Component>())
                                foreach (JsonProperty p in json.RootElement.EnumerateObject())
                                {
                                    FieldInfo f = c.GetType().GetField(p.Name);
                                    if (f != null) f.SetValue(c, JsonSerializer.Deserialize(p.Value.GetRawText(), f.FieldType, s_Fields));
                                }
                    if (l.calls != null) foreach (string c in l.calls) calls.Add(new KeyValuePair<GameObject, string>(go, c));
                    // An animator in a prefab has its controller and a renderer its material, art like the rest: blank placeholders.
                    foreach (Animator a in go.GetComponents<Animator>()) a.runtimeAnimatorController = new RuntimeAnimatorController { name = l.name };
                    foreach (Renderer r in go.GetComponents<Renderer>()) r.sharedMaterial = new Material(Shader.Find("Standard")) { name = l.name };
                    if (l.text != null)
                        foreach (Component c in go.GetComponents<Component>())
                        {
                            PropertyInfo p = c.GetType().GetProperty("text", typeof(string));
                            if (p != null && p.CanWrite) { p.SetValue(c, l.text); break; }
                        }
                    if (root == null) { root = go; stack.Add(go); continue; }
                    int depth = Math.Max(1, Math.Min(l.depth, stack.Count));
                    stack.RemoveRange(depth, stack.Count - depth);
                    go.transform.SetParent(stack[depth - 1].transform, false);
                    stack.Add(go);
                }
            }
            finally { GameObject.s_CreatingTemplate = false; }
            foreach (var call in calls)
            {
                string[] e = call.Value.Split('='), m = e[1].Split('.');
                GameObject target = Descendant(call.Key.transform, m[0]) ?? Descendant(root.transform, m[0]);
                foreach (Component c in call.Key.GetComponents<Component>())
                    if (c.GetType().GetProperty(e[0])?.GetValue(c) is Events.UnityEventBase ev) ev.m_Persistent.Add(new KeyValuePair<Object, string>(target, m[1]));
            }
            if (root != null) root.name = Path.GetFileNameWithoutExtension(file);
            return root;
        }

        static GameObject Descendant(Transform t, string name)
        {
            foreach (Transform c in t) { if (c.name == name) return c.gameObject; GameObject d = Descendant(c, name); if (d != null) return d; }
            return null;
        }

        static bool NeedsRect(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 == typeof(RectTransform) || r.m_Type1 == typeof(RectTransform) || r.m_Type2 == typeof(RectTransform)) return true;
            return t == typeof(RectTransform);
        }

        // A component type by simple or full name in the loaded assemblies; Unity's own first when names clash.
        static Type FindType(string name)
        {
            if (s_Types.TryGetValue(name, out Type found)) return found;
            List<Type> all = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types) if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) all.Add(t);
            }
            found = all.OrderBy(t => t.FullName == name ? 0 : (t.Namespace ?? "").StartsWith("UnityEngine") ? 1 : (t.Namespace ?? "") == "TMPro" ? 2 : 3).FirstOrDefault();
            if (found != null) s_Types[name] = found;
            return found;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Nothing is unloaded: the operation only completes on a later frame, unlike Unity, which
        /// frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(null); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single is defined; Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public GameObject[] GetRootGameObjects() { return GameObject.s_Scene.FindAll(g => g.transform.parent == null && !g.m_DontDestroy).ToArray(); }
    }

    // Scenes load empty: the code builds its scene objects itself.
    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return new AsyncOperation(() => Load(sceneName, mode)); }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            Scene scene = new Scene();
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in scene.GetRootGameObjects()) Object.DestroyImmediate(go);
                Time.LevelLoaded();
            }
            // The objects of the scene that the code looks up, where a loaded bundle holds them as <scene>.prefab.
            GameObject content = AssetBundle.SceneContent(sceneName);
            if (content != null)
                foreach (Transform t in content.transform) Object.Instantiate(t.gameObject).name = t.name;
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}
