// Stand-in for Unity's UI (UnityEngine.UI) and event data (UnityEngine.EventSystems), part of the
// Unity stand-in. Nothing is drawn: the widgets keep their values.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform ?? GetComponent<RectTransform>();
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public bool preserveAspect;
        [SerializeField] float m_FillAmount = 1f;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize = 14;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue = 0f, m_MaxValue = 1f, m_Value;
        /// <summary>Invoked with the new value whenever the value changes.</summary>
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }
        void Set(float v)
        {
            float clamped = Mathf.Clamp(v, m_MinValue, m_MaxValue);
            if (clamped == m_Value) return;
            m_Value = clamped;
            onValueChanged?.Invoke(clamped);
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Value, m_Size = 0.2f;
        /// <summary>
        /// Setting the value notifies no one here, whereas Unity's Scrollbar raises its
        /// onValueChanged event when the value changes.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// A plain static field that nothing here sets, so it stays null; in Unity, current is a
        /// property that the enabled EventSystem sets to itself.
        /// </summary>
        public static EventSystem current;
    }

    public class BaseEventData
    {
        public BaseEventData() { }
        /// <summary>
        /// The event system argument is ignored, whereas Unity's BaseEventData keeps it and reaches
        /// the current input module and selected object through it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta, pressPosition;
        public PointerEventData() { }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
