/*
 * Moves a handle inside a round pad from accumulated drag movement and exposes the offset as
 * JoystickAxis; ending the drag recenters both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 屏幕摇杆: 拖动时手柄跟着移动, JoystickAxis是长度不超过1的方向; 松开后归零
/// </summary>
public class Joystick : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public RectTransform JoystickGraphic;

    public Vector2 JoystickAxis;

    public RectTransform rectTransform
    {
        get { return GetComponent<RectTransform>(); }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // 摇杆半径为自身宽度的一半
        float radius = rectTransform.sizeDelta.x / 2;
        // With a width of 200 the radius is 100, so a 50-pixel drag adds 0.5, and clamping keeps
        // the handle within the radius.
        JoystickAxis = Vector2.ClampMagnitude(JoystickAxis + eventData.delta / radius, 1);
        JoystickGraphic.anchoredPosition = JoystickAxis * radius;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        JoystickAxis = Vector2.zero;
        JoystickGraphic.anchoredPosition = Vector2.zero;
    }
}
