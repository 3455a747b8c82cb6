// Stand-in for UnityEngine.MonoBehaviour: the messages the frame loop sends, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop drives each behaviour through Activate, Deactivate and Destroyed, which send
    /// Awake, OnEnable, OnDisable and OnDestroy by reflection. Each Coroutine steps its stack of
    /// enumerators at start, after Update and at end of frame.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_Enabled0;
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();

        internal void ResetState() { m_Awoken = m_Started = m_Enabled0 = false; m_Coroutines = new List<Coroutine>(); }

        // Called when the object becomes active in the scene (or the component is added to an active object).
        internal void Activate()
        {
            if (!m_Awoken) { m_Awoken = true; Send("Awake"); }
            if (enabled && !m_Destroyed && gameObject.activeInHierarchy && !m_Enabled0) { m_Enabled0 = true; Send("OnEnable"); }
        }
        internal void Deactivate()
        {
            StopAllCoroutines();
            if (m_Enabled0) { m_Enabled0 = false; Send("OnDisable"); }
        }
        internal void Destroyed(bool active)
        {
            if (active) Deactivate();
            StopAllCoroutines();
            if (m_Awoken) Send("OnDestroy");
        }
        internal override void OnEnabledChanged(bool value)
        {
            if (value) Activate();
            else if (m_Enabled0) { m_Enabled0 = false; Send("OnDisable"); }
        }
        internal bool Live { get { return !m_Destroyed && m_GameObject != null && m_GameObject.m_InScene && !m_GameObject.m_Destroyed; } }

        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMessage(Type type, string message, Type[] parameters)
        {
            if (s_Messages.TryGetValue((type, message), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
            return s_Messages[(type, message)] = m;
        }
        // Runs a message such as Update (or OnTriggerEnter with its argument); an exception is logged and the loop goes on, as in Unity.
        internal void Send(string message, params object[] args)
        {
            MethodInfo m = FindMessage(GetType(), message, Type.GetTypeArray(args));
            if (m == null) return;
            try
            {
                object r = m.Invoke(this, args);
                // Only a Start that returns an IEnumerator runs as a coroutine here. Unity also
                // runs collision and trigger messages that return one as coroutines.
                if (r is IEnumerator e && message == "Start") StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy || !gameObject.m_InScene)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            m_Coroutines.Add(c);
            PlayerLoop.s_Coroutines.Add(c);
            c.Step(Coroutine.Phase.Start);
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop(); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }


    // A running coroutine: a stack of IEnumerators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Start, Update, EndOfFrame }
        internal readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        float m_WaitUntil;
        int m_YieldFrame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        // Waits other than WaitForEndOfFrame resume after Update of a later frame than the yield.
        bool Ready(Phase phase)
        {
            if (phase == Phase.Update && Time.frameCount <= m_YieldFrame) return false;
            switch (m_Wait)
            {
                case null: return phase == Phase.Update;
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForSeconds _: return phase == Phase.Update && Time.time >= m_WaitUntil;
                case Coroutine c: return phase == Phase.Update && c.m_Done;
                case AsyncOperation op: return phase == Phase.Update && op.isDone;
                default: return phase == Phase.Update;
            }
        }

        internal void Step(Phase phase)
        {
            if (m_Done || phase != Phase.Start && !Ready(phase)) return;
            m_Wait = null;
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Stop(); return; }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Wait = y;
                m_YieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
        }
    }
}
