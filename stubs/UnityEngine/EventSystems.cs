// Stand-in for the Unity engine (UnityEngine.EventSystems): the pointer and drag handler interfaces, the event
// data, EventSystem.current and the input modules (Host delivers the input; the modules hold no logic).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Handler interfaces, pointer event data and an event system whose input modules hold no
    /// logic; GetLastPointerEventData ignores its id and returns the host's last pointer event,
    /// where Unity looks the data up by pointer id.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, where Unity keeps it on the event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position;
        public Camera pressEventCamera;
        public List<GameObject> hovered = new List<GameObject>();
        public GameObject pointerPress, pointerDrag;
        public bool eligibleForClick, dragging;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        protected override void OnEnable() { base.OnEnable(); current = this; }
        protected override void OnDisable() { if (current == this) current = null; base.OnDisable(); }
    }

    public abstract class BaseInputModule : UIBehaviour { }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;
        // The last pointer event the host delivered.
        protected PointerEventData GetLastPointerEventData(int id) { return Host.LastPointer; }
    }

    public class StandaloneInputModule : PointerInputModule { }
    public class TouchInputModule : PointerInputModule { }
}
