using System;
using System.Collections.Generic;
using UnityEngine;
using GameModel.Control;

/// <summary>
/// Runs the BehaviourBase "components": Awake when added, Start on the next frame, then Update
/// and LateUpdate every frame until disposed.
/// </summary>
public static class BehaviourManager
{
    static readonly List<BehaviourBase> starting = new List<BehaviourBase>();
    static readonly List<BehaviourBase> running = new List<BehaviourBase>();

    public static T AddGameCompoent<T>(GameObject go, T behaviour) where T : BehaviourBase
    {
        behaviour.GameObject = go;
        behaviour.Wrap = go.AddComponent<BehaviourWrap>();
        behaviour.Wrap.Behaviour = behaviour;
        behaviour.Awake();
        starting.Add(behaviour);
        return behaviour;
    }

    public static void Update()
    {
        BehaviourBase[] added = starting.ToArray();
        starting.Clear();
        foreach (BehaviourBase b in added)
        {
            if (!b.Disposed)
            {
                running.Add(b);
                Run(b.Start);
            }
        }
        foreach (BehaviourBase b in running.ToArray())
        {
            if (!b.Disposed)
                Run(b.Update);
        }
    }

    public static void LateUpdate()
    {
        foreach (BehaviourBase b in running.ToArray())
        {
            if (!b.Disposed)
                Run(b.LateUpdate);
        }
        running.RemoveAll(b => b.Disposed);
    }

    static void Run(Action a)
    {
        try
        {
            a();
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
    }
}

/// <summary>
/// Marks the GameObject a behaviour is attached to.
/// </summary>
public class BehaviourWrap : MonoBehaviour
{
    public BehaviourBase Behaviour;

    public void Dispose()
    {
        Behaviour = null;
        Destroy(this);
    }
}

/// <summary>
/// Values a behaviour shows for editing in the inspector.
/// </summary>
public class ShowDictionary
{
    public Dictionary<string, string> messages = new Dictionary<string, string>();
}
