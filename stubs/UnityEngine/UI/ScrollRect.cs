// Stand-in for UnityEngine.UI.ScrollRect: keeps its content and scroll position (nothing scrolls
// by itself, as nothing is laid out).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Only horizontal members exist here. Unity's vertical, verticalNormalizedPosition and
    /// normalizedPosition have no counterpart.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private RectTransform _content;
        private bool _horizontal = true;
        private float _elasticity = 0.1f;
        private Vector2 _normalizedPosition;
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

        public float elasticity
        {
            get { return _elasticity; }
            set { _elasticity = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return _normalizedPosition.x; }
            set { SetNormalizedPosition(new Vector2(value, _normalizedPosition.y)); }
        }

        public void StopMovement()
        {
        }

        /// <summary>
        /// The drag handlers and StopMovement do nothing here, whereas Unity's move or stop the
        /// content and fire onValueChanged.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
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
