/*
 * Turns drags into a colour: the pick point follows the pointer's movement rather than its
 * position, and every drag event reports a fully bright colour.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 取色器: 拖动时取色点在取色板上移动, 横向是色相, 纵向是饱和度(底边为白色); 选中的颜色改变时发出onValueChanged
/// </summary>
public class ColorPicker : MonoBehaviour, IDragHandler
{
    [Serializable]
    public class ColorChangedEvent : UnityEvent<Color> { }

    public ColorChangedEvent onValueChanged = new ColorChangedEvent();

    // 取色点在取色板上的位置, 两个方向都是0到1
    private Vector2 point = Vector2.zero;

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 size = GetComponent<RectTransform>().rect.size;
        // Dragging half the rect's width shifts hue by 0.5, and clamping holds the point at the
        // edges.
        point = new Vector2(Mathf.Clamp01(point.x + eventData.delta.x / size.x), Mathf.Clamp01(point.y + eventData.delta.y / size.y));
        onValueChanged.Invoke(Color.HSVToRGB(point.x, point.y, 1));
    }
}
