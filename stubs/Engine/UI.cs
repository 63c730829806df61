// Part of the plain stand-in for the Unity engine: uGUI (UnityEngine.UI, UnityEngine.EventSystems,
// Canvas). Nothing is drawn: components hold their state, buttons/sliders/input fields fire their calls.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }

}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public enum PointerEventButton { Left = 0, Right = 1, Middle = 2 }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int pointerId { get; set; }
        public int clickCount { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public PointerEventButton button { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// Each read searches with FindObjectOfType, while Unity keeps a static value that is set
        /// by the enabled EventSystem.
        /// </summary>
        public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

        public Sprite sprite { get; set; }
        /// <summary>
        /// In this stub overrideSprite is the same as sprite, so setting it replaces sprite; in
        /// Unity it is a separate value that leaves sprite unchanged.
        /// </summary>
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get; set; } = 1f;
        public bool preserveAspect { get; set; }

        /// <summary>
        /// This does nothing here, whereas Unity resizes the rect to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public Font font { get; set; }
        public bool supportRichText { get; set; } = true;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public Graphic targetGraphic { get; set; }

        /// <summary>The target graphic as an Image, else the Image on the same object.</summary>
        public Image image
        {
            get { return (targetGraphic as Image) ?? GetComponent<Image>(); }
            set { targetGraphic = value; }
        }

        public virtual bool IsInteractable() { return interactable; }

        /// <summary>
        /// This is empty here, while Unity makes this object the EventSystem's current selection.
        /// </summary>
        public virtual void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// The pointer button is ignored here, so any button clicks, while Unity's Button reacts
        /// only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { Press(); }

        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float valueField;
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>Clamped to [minValue, maxValue]; a change fires onValueChanged.</summary>
        public float value
        {
            get { return valueField; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == valueField) return;
                valueField = v;
                onValueChanged.Invoke(v);
            }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, valueField); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        internal void SetValueWithoutNotify(float v) { valueField = v; }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        string textField = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public int characterLimit { get; set; }
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        /// <summary>
        /// This is always false here, and ActivateInputField and DeactivateInputField are empty, so
        /// a field never gains focus the way it does in Unity.
        /// </summary>
        public bool isFocused { get { return false; } }

        /// <summary>Setting the text fires onValueChanged when it changes and shows it in the text component.</summary>
        public string text
        {
            get { return textField; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == textField) return;
                textField = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }

        public void ActivateInputField() { }
        public void DeactivateInputField() { }
    }

    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        Vector2 normalizedPositionField;
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        /// <summary>
        /// inertia, decelerationRate and velocity are only stored, so nothing moves the position
        /// after a drag ends, unlike Unity, which keeps scrolling and slows down.
        /// </summary>
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        /// <summary>Plain: the scroll position is kept as a value (0..1 per axis); the content is not laid out.</summary>
        public Vector2 normalizedPosition
        {
            get { return normalizedPositionField; }
            set
            {
                if (normalizedPositionField == value && normalizedPositionField.Equals(value)) return;
                normalizedPositionField = value;
                onValueChanged.Invoke(value);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return normalizedPositionField.x; }
            set { normalizedPosition = new Vector2(value, normalizedPositionField.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return normalizedPositionField.y; }
            set { normalizedPosition = new Vector2(normalizedPositionField.x, value); }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        /// <summary>A drag moves the position by the pointer delta over the content size (viewport-sized pages when unknown).</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData == null) return;
            Vector2 size = content != null ? content.sizeDelta : new Vector2(Screen.width, Screen.height);
            float dx = horizontal && size.x > 0 ? -eventData.delta.x / size.x : 0f;
            float dy = vertical && size.y > 0 ? -eventData.delta.y / size.y : 0f;
            normalizedPosition = new Vector2(normalizedPositionField.x + dx, normalizedPositionField.y + dy);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }

        public void StopMovement() { velocity = Vector2.zero; }
    }

    /// <summary>
    /// The scaler's settings are only stored and never change Canvas.scaleFactor, which Unity's
    /// CanvasScaler computes from them.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }

}
