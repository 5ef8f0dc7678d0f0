// Stand-in for UnityEngine.EventSystems.ExecuteEvents: sends an event to the handlers on an object.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only the down, up and click functors exist here, unlike Unity, which offers one functor per
    /// handler interface and also has ExecuteHierarchy.
    /// </summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        private static readonly EventFunction<IPointerDownHandler> _pointerDownHandler =
            (handler, eventData) => handler.OnPointerDown(ValidateEventData<PointerEventData>(eventData));

        private static readonly EventFunction<IPointerUpHandler> _pointerUpHandler =
            (handler, eventData) => handler.OnPointerUp(ValidateEventData<PointerEventData>(eventData));

        private static readonly EventFunction<IPointerClickHandler> _pointerClickHandler =
            (handler, eventData) => handler.OnPointerClick(ValidateEventData<PointerEventData>(eventData));

        public static EventFunction<IPointerDownHandler> pointerDownHandler
        {
            get { return _pointerDownHandler; }
        }

        public static EventFunction<IPointerUpHandler> pointerUpHandler
        {
            get { return _pointerUpHandler; }
        }

        public static EventFunction<IPointerClickHandler> pointerClickHandler
        {
            get { return _pointerClickHandler; }
        }

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            T typed = data as T;
            if (typed == null)
            {
                throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data == null ? "null" : data.GetType().Name, typeof(T).Name));
            }
            return typed;
        }

        // Calls every enabled handler of type T on target; answers whether there was one.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = GetHandlers<T>(target);
            for (int i = 0; i < handlers.Count; i++)
            {
                try
                {
                    functor(handlers[i], eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Count > 0;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null)
            {
                return null;
            }
            Transform t = root.transform;
            while (t != null)
            {
                if (CanHandleEvent<T>(t.gameObject))
                {
                    return t.gameObject;
                }
                t = t.parent;
            }
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return GetHandlers<T>(go).Count > 0;
        }

        private static List<T> GetHandlers<T>(GameObject go) where T : IEventSystemHandler
        {
            List<T> handlers = new List<T>();
            if (go == null || !go.activeInHierarchy)
            {
                return handlers;
            }
            foreach (Component component in go.GetComponents<Component>())
            {
                if (component is T handler && ShouldSendToComponent(component))
                {
                    handlers.Add(handler);
                }
            }
            return handlers;
        }

        private static bool ShouldSendToComponent(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            return behaviour == null || behaviour.isActiveAndEnabled;
        }
    }
}
