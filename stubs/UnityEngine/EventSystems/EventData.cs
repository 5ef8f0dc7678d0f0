// Stand-in for UnityEngine.EventSystems.BaseEventData, PointerEventData and RaycastResult.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            currentEventSystem = eventSystem;
        }

        public EventSystem currentEventSystem { get; private set; }

        public bool used { get; private set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }

        public Vector2 pressPosition { get; set; }

        public Vector2 delta { get; set; }

        public InputButton button { get; set; }

        public bool eligibleForClick { get; set; }

        // The object that took the pointer down (or, failing that, the one that takes the click).
        public GameObject pointerPress { get; set; }

        // What the pointer is over: for the click command, the object it names.
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }

        public bool isValid
        {
            get { return gameObject != null; }
        }
    }
}
