// Stand-in for UnityEngine's Canvas, ICanvasRaycastFilter and RectTransformUtility (UI module): settings kept, nothing is drawn.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) { return rectTransform.rect; }
    }
}
