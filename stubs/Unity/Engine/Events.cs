// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvents holding runtime listeners and the calls a prefab sets up.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Calls = new List<Delegate>();
        // Calls set up in the inspector (prefab `event=Object.Method`): a method of a GameObject, given the event's argument.
        internal readonly List<KeyValuePair<Object, string>> m_Persistent = new List<KeyValuePair<Object, string>>();
        public void RemoveAllListeners() { m_Calls.Clear(); }
        protected void InvokePersistent(params object[] args) { foreach (var p in m_Persistent) p.Key.GetType().GetMethod(p.Value).Invoke(p.Key, args); }
        protected void Add(Delegate call) { m_Calls.Add(call); }
        protected void Remove(Delegate call) { m_Calls.RemoveAll(d => d.Equals(call)); }
        protected Delegate[] Calls { get { return m_Calls.ToArray(); } }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokePersistent(); foreach (Delegate d in Calls) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (Delegate d in Calls) ((UnityAction<T0>)d)(arg0); }
    }
}
