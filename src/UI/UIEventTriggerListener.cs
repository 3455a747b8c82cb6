/*
 * Routes drag-begin and drag-end events on a GameObject to at most one handler per event type. Get
 * attaches the listener on demand, SetEventHandle registers a handler, and each drag callback
 * looks up its type and calls that handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI事件类型
/// </summary>
public enum EnumTouchEventType
{
    OnDragStart,
    OnDragEnd,
}

/// <summary>
/// 把物体上的UI事件转给按类型登记的处理函数
/// </summary>
public class UIEventTriggerListener : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public delegate void TouchEventHandle(GameObject _listener, object _args, params object[] _params);

    private Dictionary<EnumTouchEventType, TouchEventHandle> handles = new Dictionary<EnumTouchEventType, TouchEventHandle>();

    /// <summary>
    /// 取物体上的监听, 没有时添加
    /// </summary>
    public static UIEventTriggerListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventTriggerListener>();
        }
        return listener;
    }

    public void SetEventHandle(EnumTouchEventType type, TouchEventHandle handle)
    {
        // Assigning replaces any earlier handler for the type rather than adding to it.
        handles[type] = handle;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Fire(EnumTouchEventType.OnDragStart, eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Fire(EnumTouchEventType.OnDragEnd, eventData);
    }

    private void Fire(EnumTouchEventType type, PointerEventData eventData)
    {
        TouchEventHandle handle;
        if (handles.TryGetValue(type, out handle))
        {
            // The handler receives the event data as _args and an empty _params array; types with
            // no handler are ignored.
            handle(gameObject, eventData);
        }
    }
}
