// Stand-in for Unity UI (uGUI), its events and its event system: the UI components keep the values
// the scripts set, a Button's onClick is a UnityEvent the host invokes for a click, and the drag and
// drop handler interfaces are the ones the host calls as the event system would. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList()) call();
        }

        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = listeners.ToList();
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }

        /// <summary>Sizes the rectangle to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Any float is stored as given here, while Unity's Slider clamps value into minValue to
        /// maxValue (0 to 1 by default) and raises onValueChanged.
        /// </summary>
        public float value { get; set; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : Behaviour
    {
        public float preferredWidth { get; set; } = -1;
        public float preferredHeight { get; set; } = -1;
        public float flexibleWidth { get; set; } = -1;
        public float flexibleHeight { get; set; } = -1;
    }

    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public GameObject pointerDrag { get; set; }
        public GameObject pointerEnter { get; set; }
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}
