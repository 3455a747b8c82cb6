using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A timer run by the frame loop. onTime gets the seconds left and runs every interval seconds
/// (every frame when interval is 0); after duration seconds onEnd runs and the timer stops. A
/// duration of 0 runs until Dispose.
/// </summary>
public class TimerBehaviour
{
    static readonly List<TimerBehaviour> timers = new List<TimerBehaviour>();

    Action<float> onTime;
    float interval;
    float duration;
    Action onEnd;
    float elapsed;
    float sinceTick;
    bool disposed;

    public static TimerBehaviour AddBehaviour(Action<float> onTime, float interval = 0, float duration = 0, Action onEnd = null)
    {
        TimerBehaviour t = new TimerBehaviour();
        t.onTime = onTime;
        t.interval = interval;
        t.duration = duration;
        t.onEnd = onEnd;
        timers.Add(t);
        return t;
    }

    public void Dispose()
    {
        disposed = true;
    }

    /// <summary>
    /// Called once a frame by GameApplication. Timers added meanwhile start on the next frame.
    /// </summary>
    public static void UpdateAll(float deltaTime)
    {
        int count = timers.Count;
        for (int i = 0; i < count; i++)
        {
            TimerBehaviour t = timers[i];
            if (t.disposed)
                continue;
            try
            {
                t.Tick(deltaTime);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
            }
        }
        timers.RemoveAll(t => t.disposed);
    }

    void Tick(float deltaTime)
    {
        elapsed += deltaTime;
        sinceTick += deltaTime;
        if (sinceTick >= interval)
        {
            sinceTick = interval > 0 ? sinceTick - interval : 0;
            if (onTime != null)
                onTime(Math.Max(0f, duration - elapsed));
        }
        if (!disposed && duration > 0 && elapsed >= duration)
        {
            disposed = true;
            if (onEnd != null)
                onEnd();
        }
    }
}
