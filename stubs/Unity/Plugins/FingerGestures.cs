// Stand-in for the FingerGestures plug-in (global namespace). No touch input is read: the host feeds each gesture
// through its recogniser's Raise method, which fills the gesture (Selection: the object given, else what the
// ScreenRaycaster's cameras hit) and raises OnGesture. FingerGestures.Touches holds the gesture's fingers meanwhile.
using System.Collections.Generic;
using UnityEngine;

public enum GestureRecognitionState { Started = 1, InProgress, Ended = 4, Recognized = Ended }

public class FingerGestures : MonoBehaviour
{
    public class Finger
    {
        public Vector2 StartPosition { get; internal set; }
    }

    public class FingerList
    {
        internal readonly List<Finger> m_Fingers = new List<Finger>();
        public Finger this[int index] { get { return m_Fingers[index]; } }
        public int Count { get { return m_Fingers.Count; } }
    }

    public static FingerList Touches { get; internal set; } = new FingerList();
}

public struct ScreenRaycastData
{
    public RaycastHit Hit3D;
    public GameObject GameObject { get { return Hit3D.collider != null ? Hit3D.collider.gameObject : null; } }
}

public abstract class Gesture
{
    public FingerGestures.FingerList Fingers { get; } = new FingerGestures.FingerList();
    public Vector2 StartPosition { get; internal set; }
    public Vector2 Position { get; internal set; }
    public GameObject Selection { get; internal set; }
    public ScreenRaycastData Raycast { get; internal set; }
    public GestureRecognitionState State { get; internal set; }
}

public class TapGesture : Gesture { }
public class LongPressGesture : Gesture { }
public class DragGesture : Gesture
{
    public Vector2 DeltaMove { get; internal set; }
    public Vector2 TotalMove { get; internal set; }
}
public class PinchGesture : Gesture
{
    public float Delta { get; internal set; }
}

public delegate void GestureEventHandler<T>(T gesture) where T : Gesture;

public class ScreenRaycaster : MonoBehaviour
{
    public Camera[] Cameras;

    public bool Raycast(Vector2 screenPos, out ScreenRaycastData hitData)
    {
        hitData = new ScreenRaycastData();
        foreach (Camera cam in Cameras != null && Cameras.Length > 0 ? Cameras : new[] { Camera.main })
        {
            if (cam == null || !cam.isActiveAndEnabled) continue;
            if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hitData.Hit3D)) return true;
        }
        return false;
    }
}

public abstract class GestureRecognizer : MonoBehaviour
{
    // Starts a gesture at position with the given number of fingers, on selection or on what the raycaster hits.
    internal void Begin(Gesture g, Vector2 position, GameObject selection, int fingers)
    {
        g.StartPosition = g.Position = position;
        for (int i = 0; i < fingers; i++)
        {
            Vector2 p = position + new Vector2(100f * i, 0f);
            g.Fingers.m_Fingers.Add(new FingerGestures.Finger { StartPosition = p });
        }
        ScreenRaycastData hit = new ScreenRaycastData();
        if (selection != null)
        {
            hit.Hit3D = new RaycastHit { point = selection.transform.position, collider = selection.GetComponent<Collider>() };
            g.Selection = selection;
        }
        else
        {
            ScreenRaycaster raycaster = GetComponent<ScreenRaycaster>();
            if (raycaster != null && raycaster.Raycast(position, out hit)) g.Selection = hit.GameObject;
        }
        g.Raycast = hit;
    }
}

public abstract class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture, new()
{
    public event GestureEventHandler<T> OnGesture;

    internal void RaiseEvent(T gesture)
    {
        if (!isActiveAndEnabled || OnGesture == null) return;
        FingerGestures.Touches = gesture.Fingers;
        try { OnGesture(gesture); }
        finally { FingerGestures.Touches = new FingerGestures.FingerList(); }
    }
}

public class TapRecognizer : GestureRecognizerTS<TapGesture>
{
    /// <summary>Host: a tap at a screen point, on selection if given.</summary>
    public void Raise(Vector2 position, GameObject selection = null)
    {
        TapGesture g = new TapGesture { State = GestureRecognitionState.Recognized };
        Begin(g, position, selection, 1);
        RaiseEvent(g);
    }
}

public class LongPressRecognizer : GestureRecognizerTS<LongPressGesture>
{
    public float Duration { get; set; } = 1f;
}

public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
    DragGesture m_Gesture;

    /// <summary>Host: one step of a one-finger drag, one a frame: Started at the start point, InProgress to each
    /// next point, Ended at the last.</summary>
    public void Raise(GestureRecognitionState state, Vector2 position, GameObject selection = null)
    {
        if (state == GestureRecognitionState.Started || m_Gesture == null)
        {
            m_Gesture = new DragGesture();
            Begin(m_Gesture, position, selection, 1);
        }
        DragGesture g = m_Gesture;
        g.DeltaMove = position - g.Position;
        g.TotalMove = position - g.StartPosition;
        g.Position = position;
        g.State = state;
        if (state == GestureRecognitionState.Ended) m_Gesture = null;
        RaiseEvent(g);
    }
}

public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
}
