// Stand-in for UnityEngine.Object: names, the destroyed-equals-null rule, Instantiate (deep copy) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed Object compares equal to null. Instantiate copies a GameObject's hierarchy and
    /// enters it into the scene, or memberwise-copies any other object, and Destroy hands the
    /// object to PlayerLoop to be destroyed after the delay.
    /// </summary>
    public class Object
    {
        static int s_NextId;
        int m_Id = ++s_NextId;
        internal bool m_Destroyed;
        string m_Name;
        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return m_Id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }

        static bool IsNull(Object o) { return o is null || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                Object copy = original is Material m ? new Material(m) : (Object)original.MemberwiseClone();
                copy.m_Id = ++s_NextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone = go.CloneHierarchy();
            clone.name = go.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null) t.SetParent(parent, worldStays);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            clone.EnterScene();
            if (original is Component c) return clone.GetComponentAt(go.IndexOfComponent(c));
            return clone;
        }

        // Copies each field of a cloned object: references into the source hierarchy go to their copies,
        // arrays and lists are copied, UnityEvents keep only their prefab calls and delegates unset (runtime listeners are not copied).
        internal static void RemapFields(object clone, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopiedFields(clone.GetType()))
            {
                object v = f.GetValue(clone);
                if (v == null || v is string) continue;
                Type ft = v.GetType();
                if (v is Object o) { if (map.TryGetValue(o, out Object m)) f.SetValue(clone, m); }
                else if (v is Events.UnityEventBase ue)
                {
                    var n = (Events.UnityEventBase)Activator.CreateInstance(ft);
                    foreach (var p in ue.m_Persistent) n.m_Persistent.Add(new KeyValuePair<Object, string>(map.TryGetValue(p.Key, out Object t) ? t : p.Key, p.Value));
                    f.SetValue(clone, n);
                }
                else if (v is Delegate) f.SetValue(clone, null);
                else if (v is Array a)
                {
                    Array n = (Array)a.Clone();
                    for (int i = 0; i < n.Length; i++) if (n.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) n.SetValue(m, i);
                    f.SetValue(clone, n);
                }
                else if (v is IList l && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList n = (IList)Activator.CreateInstance(ft);
                    foreach (object e in l) n.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                    f.SetValue(clone, n);
                }
                else if (v is ICollection && !ft.IsValueType && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(clone, Activator.CreateInstance(ft));
            }
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();
        static List<FieldInfo> CopiedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsValueType) list.Add(f);
            s_Fields[type] = list;
            return list;
        }

        internal Object CloneShallow()
        {
            Object c = (Object)MemberwiseClone();
            c.m_Id = ++s_NextId;
            return c;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            PlayerLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored here. Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
            else obj.m_Destroyed = true;
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.s_Scene.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject?.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public override string ToString() { return (m_GameObject?.name ?? "") + " (" + GetType().FullName + ")"; }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null && m_GameObject.activeInHierarchy && m_GameObject.m_InScene) OnEnabledChanged(value);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
        internal virtual void OnEnabledChanged(bool enabled) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
