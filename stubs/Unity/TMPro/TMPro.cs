// Stand-in for TextMesh Pro (the project's build of it, with the OnHidechange event): text components keep their
// state; preferred sizes are a simple estimate from the text; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextOverflowModes { Overflow, Truncate = 3 }
    public enum TextAlignmentOptions { MidlineLeft = 9 }

    public class TMP_FontAsset : UnityEngine.Object { }

    public abstract class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36f;
        public TextAlignmentOptions alignment { get; set; }
        public bool enableWordWrapping { get; set; } = true;
        public TextOverflowModes OverflowMode { get; set; }

        // Half an em for an ASCII character, a full em for any other; zero while hidden.
        public float preferredWidth
        {
            get
            {
                if (!gameObject.activeInHierarchy) return 0f;
                float width = 0f, line = 0f;
                foreach (char c in text ?? "")
                {
                    if (c == '\n') { line = 0f; continue; }
                    line += c < 128 ? fontSize * 0.5f : fontSize;
                    width = Math.Max(width, line);
                }
                return width;
            }
        }

        // Lines (wrapped at the rect's width when word wrapping) times 1.2 em.
        public float preferredHeight
        {
            get
            {
                if (!gameObject.activeInHierarchy || string.IsNullOrEmpty(text)) return 0f;
                float box = rectTransform.rect.width;
                int lines = 0;
                foreach (string l in text.Split('\n'))
                {
                    float w = 0f;
                    foreach (char c in l) w += c < 128 ? fontSize * 0.5f : fontSize;
                    lines += enableWordWrapping && box > 0f ? Math.Max(1, (int)Math.Ceiling(w / box)) : 1;
                }
                return lines * fontSize * 1.2f;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
        // Raised when the text is shown again after being hidden.
        public event Action OnHidechange;

        void OnEnable() { OnHidechange?.Invoke(); }
    }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, DecimalNumber = 3 }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        string m_Text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public ContentType contentType { get; set; }
        Graphic m_Placeholder;
        public Graphic placeholder { get { return m_Placeholder != null ? m_Placeholder : m_Placeholder = DefaultChild.Find<Graphic>(this, "Placeholder"); } set { m_Placeholder = value; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
