using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An interaction point on a scene object's model: where an actor stands to use it, who uses
/// it, and the groups of steps the use runs, one group after another.
/// </summary>
public class InteractionWrap : MonoBehaviour
{
    public enum InteractionType
    {
        ChangeActionWithReturn,
        ReturnToSelf,
        SpeakToAll,
        ChangeRole,
        ChangeStatus,
    }

    [Serializable]
    public class InteractionItem
    {
        public InteractionType type;
        public string param;
        public float seconds;
    }

    [Serializable]
    public class InteractionGroup
    {
        public InteractionItem[] items;
    }

    public int index;
    public InteractionGroup[] groups = new InteractionGroup[0];

    public long userID;
    public Transform currentUser;

    /// <summary>
    /// Seconds a group lasts before the next one starts.
    /// </summary>
    public Func<InteractionWrap, InteractionGroup, float> GetLength;
    public Action<InteractionWrap, InteractionGroup> Excute;
    public Action OnInteractionEnd;

    private Coroutine running;

    public void StartExcute()
    {
        StopExcute();
        running = StartCoroutine(ExcuteGroups());
    }

    public void StopExcute()
    {
        if (running != null)
        {
            StopCoroutine(running);
            running = null;
        }
    }

    IEnumerator ExcuteGroups()
    {
        foreach (InteractionGroup group in groups)
        {
            if (Excute != null) Excute(this, group);
            if (GetLength != null) yield return new WaitForSeconds(GetLength(this, group));
        }
        running = null;
        if (OnInteractionEnd != null) OnInteractionEnd();
    }
}
