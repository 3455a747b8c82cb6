// Stand-in for Unity's player loop: the host (Player program, tests) drives frames through this class.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        struct PendingDestroy { public Object obj; public float time; }

        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly Queue<Action> s_Posted = new Queue<Action>();

        internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }
        internal static void ScheduleDestroy(Object obj, float delay) { s_Destroys.Add(new PendingDestroy { obj = obj, time = Time.time + delay }); }

        /// <summary>Queues an action (from any thread) to run at the start of the next frame.</summary>
        public static void Post(Action action) { lock (s_Posted) s_Posted.Enqueue(action); }

        /// <summary>Runs one frame: posted actions, operations finishing, Start, trigger contacts, Update, coroutines,
        /// LateUpdate, end-of-frame coroutines, then the pending Destroys.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.Advance(deltaTime);
            while (true)
            {
                Action a;
                lock (s_Posted) { if (s_Posted.Count == 0) break; a = s_Posted.Dequeue(); }
                try { a(); } catch (Exception ex) { Debug.LogException(ex); }
            }
            foreach (AsyncOperation op in s_Operations.ToArray()) op.Tick();
            s_Behaviours.RemoveAll(b => !b.Live);
            MonoBehaviour[] list = s_Behaviours.ToArray();
            foreach (MonoBehaviour b in list) if (!b.m_Started && b.Live && b.isActiveAndEnabled) { b.m_Started = true; b.Send("Start"); }
            // Trigger contacts are checked once per rendered frame, and no FixedUpdate is ever
            // sent, whereas Unity runs physics and FixedUpdate on its own fixed timestep.
            Physics.SimulateTriggers();
            foreach (MonoBehaviour b in list) if (b.m_Started && b.Live && b.isActiveAndEnabled) b.Send("Update");
            StepCoroutines(Coroutine.Phase.Update);
            foreach (MonoBehaviour b in list) if (b.m_Started && b.Live && b.isActiveAndEnabled) b.Send("LateUpdate");
            StepCoroutines(Coroutine.Phase.EndOfFrame);
            RunDestroys();
        }

        static void StepCoroutines(Coroutine.Phase phase)
        {
            s_Coroutines.RemoveAll(c => c.m_Done || !c.m_Owner.Live);
            foreach (Coroutine c in s_Coroutines.ToArray()) c.Step(phase);
        }


        static void RunDestroys()
        {
            PendingDestroy[] due = s_Destroys.FindAll(d => d.time <= Time.time).ToArray();
            s_Destroys.RemoveAll(d => d.time <= Time.time);
            foreach (PendingDestroy d in due) Object.DestroyImmediate(d.obj);
        }

        /// <summary>Destroys every object and clears the loop, time and input (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.s_Scene.ToArray()) if (go && go.transform.parent == null) go.DestroyNow();
            GameObject.s_Scene.Clear();
            s_Behaviours.Clear(); s_Coroutines.Clear(); s_Operations.Clear(); s_Destroys.Clear();
            lock (s_Posted) s_Posted.Clear();
            AssetBundle.UnloadAllAssetBundles(true);
            Time.Reset();
            Input.Reset();
        }
    }

    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoad; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        static float s_LevelLoad;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup = Math.Max(realtimeSinceStartup + dt, (float)s_Clock.Elapsed.TotalSeconds);
        }
        internal static void LevelLoaded() { s_LevelLoad = time; }
        internal static void Reset() { time = deltaTime = s_LevelLoad = 0f; frameCount = 0; timeScale = 1f; }
    }
}
