// Stand-in for Unity's rendering, animation and audio components: they keep what is set on them; nothing renders or plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    namespace Rendering
    {
        // Nothing uses it; it keeps the namespace that files name in their using lines.
        public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
        // Reading material gives this renderer its own copy, as in Unity (of the default material when it has none).
        public Material material
        {
            get { if (sharedMaterial == null) sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" }; if (sharedMaterial != null && !sharedMaterial.name.EndsWith(" (Instance)")) sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; return sharedMaterial; }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) if (m_Materials[i] != null && !m_Materials[i].name.EndsWith(" (Instance)")) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" }; return sharedMaterials; }
            set { sharedMaterials = value; }
        }
        protected virtual Bounds LocalBounds { get { Mesh m = GetComponent<MeshFilter>()?.sharedMesh; return m != null && m.vertexCount > 0 ? m.bounds : new Bounds(Vector3.zero, Vector3.one); } }
        public Bounds bounds
        {
            get
            {
                Bounds l = LocalBounds, w = new Bounds(transform.TransformPoint(l.min), Vector3.zero);
                Vector3 a = l.min, b = l.max;
                for (int i = 0; i < 8; i++) w.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? a.x : b.x, (i & 2) == 0 ? a.y : b.y, (i & 4) == 0 ? a.z : b.z)));
                return w;
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public Bounds localBounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
        protected override Bounds LocalBounds { get { return sharedMesh != null && sharedMesh.vertexCount > 0 ? sharedMesh.bounds : localBounds; } }
    }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Reading mesh returns the shared mesh itself in this stub, or a new blank one when none
        /// is set, unlike Unity, which gives the filter its own copy of the shared mesh.
        /// </summary>
        public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
    }

    public class Projector : Behaviour
    {
        public Material material { get; set; }
        public float farClipPlane { get; set; } = 100f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 10f;
        public int ignoreLayers { get; set; }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// Does nothing here; Unity merges the static meshes under the root into batches.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Gizmos draw nothing in this stub; in Unity they show in the editor's scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class GUI
    {
        public static Color color { get; set; }
        public static void Label(Rect position, string text) { }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        // A placeholder controller holds one blank clip of a second.
        internal readonly List<AnimationClip> m_Clips = new List<AnimationClip> { new AnimationClip { name = "blank", length = 1f } };
        public AnimationClip[] animationClips { get { return m_Clips.ToArray(); } }
    }

    // Clips replaced by name; an unset name gives the controller's clip of that name or null.
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name]
        {
            get { return m_Overrides.TryGetValue(name, out AnimationClip c) ? c : runtimeAnimatorController?.m_Clips.Find(x => x.name == name); }
            set { m_Overrides[name] = value; }
        }
    }

    // No animation runs: playing a state or setting a parameter changes nothing.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; } }
        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { }
        /// <summary>The controllers are placeholders, so every state is taken to exist.</summary>
        public bool HasState(int layerIndex, int stateID) { return runtimeAnimatorController != null; }
        public void SetBool(string name, bool value) { }
        public void Update(float deltaTime) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        /// <summary>
        /// Plays nothing here, where Unity starts playing the clip.
        /// </summary>
        public void Play() { }
    }
    public class AudioListener : Behaviour
    {
    }

    // Android bridge: the code only uses it on Android, which the stand-in never reports.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
