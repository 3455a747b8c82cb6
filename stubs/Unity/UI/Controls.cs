// Stand-in for the UnityEngine.UI controls: state and events as in UGUI; the host clicks through ExecuteEvents.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // The prefab views hold no references between objects: a reference left unset is the child that Unity's own
    // UI templates name so (e.g. an InputField's "Placeholder", a Dropdown's "Label", a ScrollRect's "Content").
    static class DefaultChild
    {
        internal static T Find<T>(Component owner, string name) where T : Component
        {
            foreach (T c in owner.GetComponentsInChildren<T>(true)) if (c.name == name) return c;
            return null;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        /// <summary>
        /// Unity's IsInteractable also gives false under a CanvasGroup whose interactable is off;
        /// this reads only the control's own flag.
        /// </summary>
        public virtual bool IsInteractable() { return interactable; }
        /// <summary>
        /// SetSelectedGameObject does nothing in this stub, so nothing is recorded as selected,
        /// unlike Unity's EventSystem.
        /// </summary>
        public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unity's Button reacts only to the left pointer button; the pointer data here has no
            // button, so any click counts.
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    // A Toggle with no group set joins the ToggleGroup of its parent when enabled (the prefab views hold no references).
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;
        ToggleGroup m_Group;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.m_Toggles.Remove(this);
                m_Group = value;
                if (m_Group != null && IsActive())
                {
                    m_Group.m_Toggles.Add(this);
                    if (m_IsOn) m_Group.NotifyToggleOn(this);
                }
            }
        }

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && IsActive() && (m_IsOn || !m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this, sendCallback);
            }
            // When the group forces a toggle back on, Unity still sends onValueChanged(true); this
            // stub sends nothing then.
            if (sendCallback && m_IsOn == value) onValueChanged.Invoke(m_IsOn);
        }

        void OnEnable()
        {
            if (m_Group == null && transform.parent != null) m_Group = transform.parent.GetComponent<ToggleGroup>();
            if (m_Group != null && !m_Group.m_Toggles.Contains(this)) m_Group.m_Toggles.Add(this);
        }

        void OnDisable() { if (m_Group != null) m_Group.m_Toggles.Remove(this); }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    // Keeps at most one of its toggles on (exactly one unless allowSwitchOff).
    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }

        internal void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() { return m_Toggles.Exists(t => t.isOn); }
    }

    // A drag takes the handle where it is: the value follows the pointer along the slider's width (left to right).
    public class Slider : Selectable, IBeginDragHandler, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float m_Value, m_MinValue, m_MaxValue = 1f, m_DragValue;
        Vector2 m_DragStart;
        bool m_WholeNumbers;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { m_DragStart = eventData.position; m_DragValue = m_Value; }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) value = m_DragValue + (eventData.position.x - m_DragStart.x) / ((RectTransform)transform).rect.width * (m_MaxValue - m_MinValue);
        }
    }

    public class Scrollbar : Selectable
    {
        float m_Value;
        /// <summary>
        /// Unity's Scrollbar also raises onValueChanged on a change; this one has no event.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        string m_Text = "";
        Text m_TextComponent;
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        // The child Text that shows the text, as the inspector links it: the first one that is not the placeholder.
        public Text textComponent
        {
            get { if (m_TextComponent == null) foreach (Text t in GetComponentsInChildren<Text>(true)) if (t.gameObject != gameObject && t.name != "Placeholder") return m_TextComponent = t; return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public class OptionData { public string text { get; set; } }

        int m_Value;
        Text m_CaptionText;
        public List<OptionData> options = new List<OptionData>();
        public Text captionText { get { return m_CaptionText != null ? m_CaptionText : m_CaptionText = DefaultChild.Find<Text>(this, "Label"); } set { m_CaptionText = value; } }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get { return m_Value; }
            set
            {
                // Unity clamps the value to the options' range and refreshes the caption; here any
                // value is kept as given and the caption is untouched.
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
