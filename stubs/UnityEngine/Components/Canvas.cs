// Stand-in for UnityEngine's Canvas, CanvasGroup and RenderMode: they keep the settings the UI code gives them; no layout or drawing.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceCamera = 1
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public Camera worldCamera { get; set; }

        // Set by a scaler in the engine; none runs here, so it stays 1 unless set.
        public float scaleFactor { get; set; } = 1f;

        public float planeDistance { get; set; } = 100f;
    }

    public class CanvasGroup : Behaviour
    {
        private float _alpha = 1f;

        // Kept between 0 and 1, as the engine does.
        public float alpha
        {
            get { return _alpha; }
            set { _alpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public bool interactable { get; set; } = true;

        public bool ignoreParentGroups { get; set; }
    }
}
