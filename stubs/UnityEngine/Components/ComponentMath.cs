// Stand-in helper (no Unity counterpart): the vector and rotation sums that physics, cameras and agents share.
using System;

namespace UnityEngine
{
    internal static class ComponentMath
    {
        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static float Length(Vector3 v)
        {
            return (float)Math.Sqrt(Dot(v, v));
        }

        public static Vector3 Normalize(Vector3 v)
        {
            float len = Length(v);
            return len > 1e-5f ? new Vector3(v.x / len, v.y / len, v.z / len) : new Vector3(0f, 0f, 0f);
        }

        public static Vector3 Add(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 Sub(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 Mul(Vector3 v, float f)
        {
            return new Vector3(v.x * f, v.y * f, v.z * f);
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        // Rotates v by the unit quaternion q.
        public static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Mul(Cross(u, v), 2f);
            return Add(Add(v, Mul(t, q.w)), Cross(u, t));
        }

        // Rotates v by the inverse of the unit quaternion q.
        public static Vector3 InverseRotate(Quaternion q, Vector3 v)
        {
            return Rotate(new Quaternion(-q.x, -q.y, -q.z, q.w), v);
        }

        // World scale of a transform: the product of the local scales up the hierarchy.
        public static Vector3 LossyScale(Transform t)
        {
            Vector3 s = new Vector3(1f, 1f, 1f);
            for (Transform p = t; p != null; p = p.parent)
            {
                s = Scale(s, p.localScale);
            }
            return s;
        }

        // Local point of t (scale, rotation, position) to world space.
        public static Vector3 ToWorld(Transform t, Vector3 local)
        {
            return Add(t.position, Rotate(t.rotation, Scale(local, LossyScale(t))));
        }

        // World point to the local space of t.
        public static Vector3 ToLocal(Transform t, Vector3 world)
        {
            Vector3 s = LossyScale(t);
            Vector3 r = InverseRotate(t.rotation, Sub(world, t.position));
            return new Vector3(SafeDiv(r.x, s.x), SafeDiv(r.y, s.y), SafeDiv(r.z, s.z));
        }

        private static float SafeDiv(float a, float b)
        {
            return Math.Abs(b) > 1e-8f ? a / b : 0f;
        }
    }
}
