using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 取色器: 选中的颜色改变时发出onValueChanged
/// </summary>
public class ColorPicker : MonoBehaviour
{
    [Serializable]
    public class ColorChangedEvent : UnityEvent<Color> { }

    public ColorChangedEvent onValueChanged = new ColorChangedEvent();

    private Color _color = Color.white;

    public Color CurrentColor
    {
        get { return _color; }
        set
        {
            _color = value;
            onValueChanged.Invoke(value);
        }
    }
}
