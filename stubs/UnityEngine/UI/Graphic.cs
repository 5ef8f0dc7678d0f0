// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: a UI element's colour, material and raycast flag
// (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color _color = Color.white;
        private bool _raycastTarget = true;
        private Material _material;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return _raycastTarget; }
            set { _raycastTarget = value; }
        }

        public virtual Material material
        {
            get { return _material; }
            set { _material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // Sizes the element to its content; with no layout there is nothing to size.
        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
