// Stand-in for the Unity engine: events, the UI components and the pointer event system, as the scripts use them.
// No layout or drawing maths: the console player prints the texts and buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Button and EventTrigger pass an OnPointerClick call on to their listeners. Slider, Scrollbar
    /// and InputField clamp or cut a new value and invoke onValueChanged only when the value
    /// differs. Text sizes itself from character and line counts.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> FList = new List<UnityAction>();
        public void AddListener(UnityAction a) { FList.Add(a); }
        // As Unity, a listener that throws is logged and the others still run.
        public void Invoke() { foreach (UnityAction a in FList.ToArray()) try { a(); } catch (Exception e) { Debug.LogException(e); } }
    }
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> FList = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) { FList.Add(a); }
        public void RemoveAllListeners() { FList.Clear(); }
        public void Invoke(T0 v) { foreach (UnityAction<T0> a in FList.ToArray()) try { a(v); } catch (Exception e) { Debug.LogException(e); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerPress { get; set; }
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public enum EventTriggerType { PointerClick = 4 }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();
        void Fire(EventTriggerType id, BaseEventData d) { foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(d); }
        public void OnPointerClick(PointerEventData d) { Fire(EventTriggerType.PointerClick, d); }
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// Subtracts the screen centre and the rect's position, ignores the camera, pivot, rotation
        /// and scale, and always returns true. Unity instead projects the point through the camera
        /// and returns false when it misses the rect's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - new Vector2(Screen.width / 2f, Screen.height / 2f) - (Vector2)rect.position;
            return true;
        }
    }

    public enum TextAnchor { UpperLeft, MiddleLeft }
}

namespace UnityEngine.UI
{

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>
        /// Image inherits this empty body, unlike Unity, where Image resizes itself to its sprite.
        /// </summary>
        public void SetNativeSize() { }
    }
    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : MaskableGraphic
    {
        string FText = string.Empty;
        public virtual string text { get { return FText; } set { FText = value ?? string.Empty; } }
        public int fontSize { get; set; } = 14;
        // One em a character and one line a line: no font is loaded.
        public float preferredWidth { get { return text.Split('\n').Max(l => l.Length) * fontSize; } }
        public float preferredHeight { get { return text.Split('\n').Length * fontSize; } }
        public TextAnchor alignment { get; set; }
    }

    public class Outline : Shadow { }
    public class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData d) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }

    public class Slider : Selectable, IDragHandler
    {
        // Dragging the handle across the slider's width covers its whole range.
        public void OnDrag(PointerEventData d)
        {
            if (!isActiveAndEnabled || !interactable) return;
            float width = transform is RectTransform r && r.rect.width > 0 ? r.rect.width : 100f;
            value += d.delta.x / width * (maxValue - minValue);
        }
        public class SliderEvent : UnityEvent<float> { }
        float FValue;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public float value
        {
            get { return FValue; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == FValue) return;
                FValue = v; onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        float FValue;
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float value { get { return FValue; } set { float v = Mathf.Clamp01(value); if (v == FValue) return; FValue = v; onValueChanged.Invoke(v); } }
    }

    public class ScrollRect : UIBehaviour
    {
        /// <summary>
        /// Stored only: no content moves, unlike Unity, where setting these scrolls the content.
        /// </summary>
        public float verticalNormalizedPosition { get; set; } = 1f;
        public float horizontalNormalizedPosition { get; set; }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        string FText = string.Empty;
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public int characterLimit { get; set; }
        public string text
        {
            get { return FText; }
            set
            {
                string v = value ?? string.Empty;
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == FText) return;
                FText = v; onValueChanged.Invoke(v);
            }
        }
    }

    public class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }
}
