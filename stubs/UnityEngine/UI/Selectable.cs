// Stand-in for UnityEngine.UI.Selectable, Button and Toggle: interactable controls that take clicks.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private bool _interactable = true;
        private Graphic _targetGraphic;

        public bool interactable
        {
            get { return _interactable; }
            // Only stores the flag in this stub. Unity's setter also clears the EventSystem's
            // selection when it turns off a control that is currently selected.
            set { _interactable = value; }
        }

        public Image image
        {
            get { return _targetGraphic as Image; }
            set { _targetGraphic = value; }
        }

        // Not interactable when a CanvasGroup on it or a parent says so (up to one that ignores its parents).
        public virtual bool IsInteractable()
        {
            if (!_interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                    stop |= group.ignoreParentGroups;
                }
                if (stop)
                {
                    break;
                }
            }
            return true;
        }

        // A press selects the control, as in Unity.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, where releasing the left button ends the pressed state
        /// and updates the control's visual transition.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            _onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool _isOn;

        // Setting a new value fires onValueChanged.
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                // No ToggleGroup in this stub. In Unity the setter also notifies the toggle's
                // group, which can switch the group's other toggles off.
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }
}
