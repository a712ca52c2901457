// Stand-in for the Unity engine: uGUI (UnityEngine.UI) and its pointer events. Nothing is drawn or laid out;
// controls keep their state, and Button/Toggle/Slider fire their events like Unity's.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float alpha) { this.alpha = alpha; }
    }

    public struct UICharInfo { }

    public class TextGenerator
    {
        readonly UI.Text owner;
        internal TextGenerator(UI.Text owner) { this.owner = owner; }
        /// <summary>
        /// Gives the font size as set, where Unity gives the size best fit chose;
        /// GetCharactersArray gives one all-default entry per character, where Unity's entries
        /// carry positions and widths from the generated text.
        /// </summary>
        public int fontSizeUsedForBestFit { get { return owner.fontSize; } }
        public UICharInfo[] GetCharactersArray() { return new UICharInfo[owner.text.Length]; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        string txt = "";
        TextGenerator generator;
        public int fontSize = 14;
        public string text { get { return txt; } set { txt = value ?? ""; } }
        public TextGenerator cachedTextGenerator { get { return generator ?? (generator = new TextGenerator(this)); } }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public bool IsInteractable() { return interactable && enabled && gameObject.activeInHierarchy; }
        /// <summary>
        /// These ignore eventData, and Button.OnPointerClick below does too, so null may be passed;
        /// Unity's versions read eventData.button and throw on null.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(on); }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float val;
        public float minValue = 0f, maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value
        {
            get { return val; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (val == v) return;
                val = v;
                onValueChanged.Invoke(val);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public virtual void Rebuild(CanvasUpdate executing) { }
    }

    public class LayoutGroup : MonoBehaviour { }
}
