// Stand-in for UnityEngine.UI.Slider: a value kept within minValue..maxValue that fires onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float _minValue;
        private float _maxValue = 1f;
        /// <summary>
        /// Nothing in this stub sets this, so it stays false and the value is never rounded. Unity
        /// exposes a public wholeNumbers property for it.
        /// </summary>
        private bool _wholeNumbers;
        private float _value;
        private SliderEvent _onValueChanged = new SliderEvent();

        public float minValue
        {
            get { return _minValue; }
            set
            {
                if (_minValue == value)
                {
                    return;
                }
                _minValue = value;
                Set(_value);
            }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set
            {
                if (_maxValue == value)
                {
                    return;
                }
                _maxValue = value;
                Set(_value);
            }
        }

        public virtual float value
        {
            get { return _wholeNumbers ? (float)System.Math.Round(_value) : _value; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        // Clamps (and rounds for whole numbers); fires onValueChanged when the value changes.
        private void Set(float input)
        {
            float newValue = Mathf.Clamp(input, _minValue, _maxValue);
            if (_wholeNumbers)
            {
                newValue = (float)System.Math.Round(newValue);
            }
            if (_value == newValue)
            {
                return;
            }
            _value = newValue;
            _onValueChanged.Invoke(newValue);
        }
    }
}
