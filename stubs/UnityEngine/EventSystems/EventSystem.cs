// Stand-in for UnityEngine.EventSystems.EventSystem: the current system and what the pointer is over.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        // The first enabled EventSystem, as in Unity; null when the scene has none.
        public static EventSystem current
        {
            get { return _systems.Count > 0 ? _systems[0] : null; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
        }

        // Nothing is laid out, so the only object known to be under the pointer is the one the event names.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (eventData.pointerCurrentRaycast.isValid)
            {
                raycastResults.Add(eventData.pointerCurrentRaycast);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _systems.Add(this);
        }

        protected override void OnDisable()
        {
            _systems.Remove(this);
            base.OnDisable();
        }
    }
}
