// Stand-in for UnityEngine.GameObject: active state, tag, layer, components, scene membership.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Live objects of the scene (prefab templates loaded from bundles are not in it).
        internal static readonly List<GameObject> s_Scene = new List<GameObject>();
        internal static bool s_CreatingTemplate;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true, m_InScene, m_DontDestroy;
        Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_InScene = !s_CreatingTemplate;
            if (m_InScene) s_Scene.Add(this);
            if (components != null) foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy { get { return m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) ActiveChanged(!was);
        }
        // Sends Awake/OnEnable or OnDisable through this object and its children whose state changed.
        internal void ActiveChanged(bool active)
        {
            if (!m_InScene) return;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb && !c.m_Destroyed) { if (active) mb.Activate(); else mb.Deactivate(); }
            for (int i = 0; i < m_Transform.childCount; i++)
            {
                GameObject child = m_Transform.GetChild(i).gameObject;
                if (child.m_Active) child.ActiveChanged(active);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && t != type && GetComponent(t) == null) AddComponent(t);
            if (type == typeof(RectTransform) || type == typeof(Transform)) return ToRectTransform(type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb && m_InScene) { PlayerLoop.Register(mb); if (activeInHierarchy) mb.Activate(); }
            return c;
        }
        // A GameObject's Transform becomes a RectTransform when one is added, keeping its place.
        Transform ToRectTransform(Type type)
        {
            if (m_Transform is RectTransform || type == typeof(Transform)) return m_Transform;
            RectTransform rt = new RectTransform();
            rt.CopyFrom(m_Transform);
            Transform p = m_Transform.parent;
            if (p != null) p.m_Children[p.m_Children.IndexOf(m_Transform)] = rt;
            foreach (Transform c in rt.m_Children) c.m_Parent = rt;
            rt.m_GameObject = this;
            m_Transform.m_Destroyed = true;
            m_Components[0] = m_Transform = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return m_Components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(type, includeInactive, found);
            return found.ToArray();
        }
        // As Unity documents it: the object called on is always searched; below it, inactive children are left out
        // unless asked for (so a panel built under its hidden root still finds its own toggles).
        void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) found.Add(c);
            foreach (Transform child in m_Transform.m_Children) if (includeInactive || child.gameObject.activeSelf) child.gameObject.CollectInChildren(type, includeInactive, found);
        }
        /// <summary>
        /// Inactive objects on the way up are searched here too, while Unity by default leaves them
        /// out.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }


        // An active scene object with that name, or at a path "a/b/c" ("/a/b/c": a is a root).
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in s_Scene)
            {
                if (go.m_Destroyed || go.name != parts[0] || fromRoot && go.transform.parent != null) continue;
                Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return s_Scene.FindAll(go => go.tag == tag && go.activeInHierarchy && !go.m_Destroyed).ToArray(); }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // The mesh here is blank and named after the type, where Unity gives the primitive's
            // built-in mesh; with no vertices, Renderer.bounds falls back to a unit cube around
            // the object.
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString() };
            // Unity gives the new renderer the default material; here it has none until
            // Renderer.material is read.
            go.AddComponent<MeshRenderer>();
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else if (type == PrimitiveType.Capsule) go.AddComponent<CapsuleCollider>();
            else if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>();
            else go.AddComponent<MeshCollider>();
            return go;
        }

        internal int IndexOfComponent(Component c) { return m_Components.IndexOf(c); }
        internal Component GetComponentAt(int i) { return m_Components[i]; }

        void CollectHierarchy(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in m_Transform.m_Children) child.gameObject.CollectHierarchy(list);
        }

        // A copy of this hierarchy, not yet in the scene, with references inside it pointing at the copies.
        internal GameObject CloneHierarchy()
        {
            List<GameObject> source = new List<GameObject>();
            CollectHierarchy(source);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject go in source)
            {
                map[go] = go.CloneShallow();
                foreach (Component c in go.m_Components) map[c] = c.CloneShallow();
            }
            foreach (Object clone in map.Values) RemapFields(clone, map);
            foreach (Object clone in map.Values) if (clone is GameObject go) go.m_Transform = (Transform)go.m_Components[0];
            GameObject root = (GameObject)map[this];
            root.m_Transform.m_Parent = null;
            root.m_InScene = false;
            root.m_DontDestroy = false;
            return root;
        }

        // Puts a new copy into the scene: its behaviours join the frame loop and wake up if active.
        internal void EnterScene()
        {
            List<GameObject> all = new List<GameObject>();
            CollectHierarchy(all);
            foreach (GameObject go in all)
            {
                go.m_InScene = true;
                s_Scene.Add(go);
                foreach (Component c in go.m_Components) if (c is MonoBehaviour mb) { mb.ResetState(); PlayerLoop.Register(mb); }
            }
            if (activeInHierarchy) ActiveChanged(true);
        }

        internal void RemoveComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb) mb.Destroyed(activeInHierarchy && m_InScene);
            m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        internal void DestroyNow()
        {
            if (m_Destroyed) return;
            List<GameObject> all = new List<GameObject>();
            CollectHierarchy(all);
            bool active = activeInHierarchy && m_InScene;
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour mb && active && go.activeInHierarchy) mb.Deactivate();
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour mb) mb.Destroyed(false);
            m_Transform.SetParentRaw(null);
            foreach (GameObject go in all)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                s_Scene.Remove(go);
            }
        }
    }

    /// <summary>
    /// Only three of Unity's primitive types are defined here, keeping Unity's numbers for them;
    /// Unity also has Cylinder, Plane and Quad.
    /// </summary>
    public enum PrimitiveType { Sphere, Capsule, Cube = 3 }
}
