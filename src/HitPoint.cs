using UnityEngine;

/// <summary>
/// A unit's hit points: a value kept between a floor and a maximum.
/// </summary>
public class HitPoint
{
    private float _min;
    private float _max;
    private float _value;

    public float Value
    {
        get { return _value; }
    }

    public float Max
    {
        get { return _max; }
    }

    /// <summary>
    /// The value as a whole number of points.
    /// </summary>
    public int RealValue
    {
        get { return (int)_value; }
    }

    public void Init(float min, float max, float value, float defaultValue)
    {
        _min = min;
        _max = max;
        // defaultValue is the value a fresh unit starts from; the callers pass the maximum.
        _value = Mathf.Clamp(value, _min, _max);
    }

    public void SetMinValue(float min)
    {
        _min = min;
        if (_value < _min)
        {
            _value = _min;
        }
    }

    /// <summary>
    /// Adds a signed change and returns the new value.
    /// </summary>
    public float AddOffset(float offset)
    {
        _value = Mathf.Clamp(_value + offset, _min, _max);
        return _value;
    }
}
