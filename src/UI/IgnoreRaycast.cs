/*
 * Answering false for every point takes this object's graphics out of UI raycast hits.
 */
using UnityEngine;

/// <summary>
/// 让所在的UI不接收射线, 点击穿过它落到下面的控件
/// </summary>
public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return false;
    }
}
