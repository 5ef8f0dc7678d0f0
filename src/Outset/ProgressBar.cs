using System;
using UnityEngine;
using UnityEngine.UI;

namespace Outset
{
    /// <summary>
    /// A bar filled from 0 to 1 through an Image's fillAmount. SetProgress moves the fill towards
    /// the value (at once when IsNeedAnimation is off); Full is called each time the fill reaches 1.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        public Image fill;
        // Fill per second while animating.
        public float speed = 2f;

        public bool IsNeedAnimation = true;
        public Action Full;

        private float _target;
        private float _current;

        public void SetInitProgress(float progress)
        {
            _target = Clamp01(progress);
            Show(_target);
        }

        public void SetProgress(float progress)
        {
            _target = Clamp01(progress);
            if (!IsNeedAnimation)
            {
                Show(_target);
            }
        }

        private void Update()
        {
            if (_current == _target)
            {
                return;
            }
            // Unscaled, so the bar still moves while the game is paused.
            float step = speed * Time.unscaledDeltaTime;
            float next = _current < _target ? Math.Min(_current + step, _target) : Math.Max(_current - step, _target);
            Show(next);
        }

        private void Show(float value)
        {
            bool reachesFull = _current < 1f && value >= 1f;
            _current = value;
            if (fill != null)
            {
                fill.fillAmount = _current;
            }
            if (reachesFull && Full != null)
            {
                Full();
            }
        }

        private static float Clamp01(float value)
        {
            return Math.Max(0f, Math.Min(1f, value));
        }
    }
}
