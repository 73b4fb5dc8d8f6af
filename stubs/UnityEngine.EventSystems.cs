// Stand-in for UnityEngine.EventSystems: pointer handler interfaces, event data and an EventSystem the host drives.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public Camera pressEventCamera;
        public GameObject pointerPress;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    /// <summary>No input module runs here: the host sends pointer events itself and sets pointerOverGameObject.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public int pixelDragThreshold = 10;

        /// <summary>Stand-in only: the host says whether the pointer is over the UI.</summary>
        public bool pointerOverGameObject;

        public bool IsPointerOverGameObject() { return pointerOverGameObject; }

        public bool IsPointerOverGameObject(int pointerId) { return pointerOverGameObject; }

        private void OnEnable() { current = this; }

        private void OnDisable() { if (current == this) current = null; }
    }
}
