// Stand-in for UnityEngine.UI graphics (Graphic, Image, RawImage, Text): they keep what is set on them; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { MiddleCenter = 4 }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Sliced = 1 }

        Sprite m_OverrideSprite;
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
        public Type type { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        public void SetNativeSize()
        {
            // Unity also sets anchorMax to anchorMin and scales by the sprite's pixels per unit
            // against the canvas; this takes the pixel size as is.
            if (overrideSprite != null) rectTransform.sizeDelta = overrideSprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public bool resizeTextForBestFit { get; set; }
        public TextAnchor alignment { get; set; }
    }
}
