// Stand-in for UnityEngine.Rect and RectOffset.
using System;

namespace UnityEngine
{
    /// <summary>
    /// No x property here, unlike Unity's Rect; read xMin instead, which like xMax has no setter
    /// here, while Unity's can be set.
    /// </summary>
    public struct Rect : IEquatable<Rect>
    {
        private float _x;
        private float _y;
        private float _width;
        private float _height;

        public Rect(float x, float y, float width, float height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        public float y { get { return _y; } set { _y = value; } }
        public float width { get { return _width; } set { _width = value; } }
        public float height { get { return _height; } set { _height = value; } }
        public float xMin { get { return _x; } }
        public float xMax { get { return _x + _width; } }
        public float yMin { get { return _y; } }
        public float yMax { get { return _y + _height; } }

        public Vector2 center
        {
            get { return new Vector2(_x + _width / 2f, _y + _height / 2f); }
            set
            {
                _x = value.x - _width / 2f;
                _y = value.y - _height / 2f;
            }
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public bool Contains(Vector3 point)
        {
            return Contains(new Vector2(point.x, point.y));
        }

        public bool Equals(Rect other) { return _x == other._x && _y == other._y && _width == other._width && _height == other._height; }
        public override bool Equals(object other) { return other is Rect r && Equals(r); }
        public override int GetHashCode() { return _x.GetHashCode() ^ (_width.GetHashCode() << 2) ^ (_y.GetHashCode() >> 2) ^ (_height.GetHashCode() >> 1); }
        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _width, _height); }
    }

    /// <summary>
    /// Only left and top; Unity's RectOffset also has right, bottom and the horizontal and vertical
    /// totals.
    /// </summary>
    public class RectOffset
    {
        public int left;
        public int top;

        public RectOffset()
        {
        }
    }
}
