// Stand-in for the EventSystem's pointer input: the player's `click PATH` command lands here.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class PointerClick
    {
        // Sends a pointer down, up and click to the object's handlers (Button, Toggle, EventTrigger,
        // IPointer*Handler) the way Unity's input module does: down goes to the first object from go up
        // its parents that handles it, up to that same object, click to it when it is also the one that
        // handles the click. Answers whether anything took it.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null)
            {
                // Every UI scene in Unity has one; input goes nowhere without it.
                eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
            }
            Vector2 position = go.transform.position;
            PointerEventData eventData = new PointerEventData(eventSystem);
            eventData.button = PointerEventData.InputButton.Left;
            eventData.position = position;
            eventData.pressPosition = position;
            eventData.eligibleForClick = true;
            eventData.pointerCurrentRaycast = new RaycastResult { gameObject = go };

            GameObject pressed = ExecuteEvents.GetEventHandler<IPointerDownHandler>(go);
            if (pressed == null)
            {
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            }
            if (pressed == null)
            {
                return false;
            }
            // Decided before the handlers run, since they may change what the object holds.
            bool taken = Takes(pressed);
            eventData.pointerPress = pressed;
            ExecuteEvents.Execute(pressed, eventData, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(pressed, eventData, ExecuteEvents.pointerUpHandler);
            if (eventData.eligibleForClick && ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) == pressed)
            {
                ExecuteEvents.Execute(pressed, eventData, ExecuteEvents.pointerClickHandler);
            }
            return taken;
        }

        // Whether an enabled pointer handler on the object acts on the click: a Selectable that is not
        // interactable ignores it.
        private static bool Takes(GameObject target)
        {
            foreach (Component component in target.GetComponents<Component>())
            {
                if (!(component is IPointerDownHandler || component is IPointerUpHandler || component is IPointerClickHandler))
                {
                    continue;
                }
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                Selectable selectable = component as Selectable;
                if (selectable != null && !selectable.IsInteractable())
                {
                    continue;
                }
                return true;
            }
            return false;
        }
    }
}
