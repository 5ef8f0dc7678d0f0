// Stand-in for UnityEngine.UI.ScrollRect: keeps its content, scroll position and velocity (nothing scrolls
// by itself, as nothing is laid out).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private RectTransform _content;
        private bool _horizontal = true;
        private bool _vertical = true;
        private float _elasticity = 0.1f;
        private Vector2 _velocity;
        private Vector2 _normalizedPosition;
        private bool _dragging;
        private ScrollRectEvent _onValueChanged = new ScrollRectEvent();

        public RectTransform content
        {
            get { return _content; }
            set { _content = value; }
        }

        public bool horizontal
        {
            get { return _horizontal; }
            set { _horizontal = value; }
        }

        public bool vertical
        {
            get { return _vertical; }
            set { _vertical = value; }
        }

        public float elasticity
        {
            get { return _elasticity; }
            set { _elasticity = value; }
        }

        public Vector2 velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return _normalizedPosition; }
            set { SetNormalizedPosition(value); }
        }

        public float horizontalNormalizedPosition
        {
            get { return _normalizedPosition.x; }
            set { SetNormalizedPosition(new Vector2(value, _normalizedPosition.y)); }
        }

        public float verticalNormalizedPosition
        {
            get { return _normalizedPosition.y; }
            set { SetNormalizedPosition(new Vector2(_normalizedPosition.x, value)); }
        }

        public void StopMovement()
        {
            _velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive())
            {
                return;
            }
            _velocity = Vector2.zero;
            _dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            _dragging = false;
        }

        // Moving the content fires onValueChanged with the new position, as Unity does on its next update.
        private void SetNormalizedPosition(Vector2 position)
        {
            if (position == _normalizedPosition)
            {
                return;
            }
            _normalizedPosition = position;
            _onValueChanged.Invoke(position);
        }
    }
}
