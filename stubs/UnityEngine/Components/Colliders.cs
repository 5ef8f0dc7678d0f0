// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider: shapes in world space that Physics queries test.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Each collider answers the two questions Physics asks: where a ray or swept sphere first
    /// enters it, and whether a sphere touches it. The base class hits nothing, and BoxCollider
    /// does both tests in its local space and gives results in world units.
    /// </summary>
    public class Collider : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public bool isTrigger { get; set; }

        // Ray (unit dir) against the shape grown by radius; false when missed, beyond maxDistance or starting inside.
        internal virtual bool Cast(Vector3 origin, Vector3 dir, float radius, float maxDistance, out float distance, out Vector3 normal, out bool inside)
        {
            distance = 0f;
            normal = new Vector3(0f, 0f, 0f);
            inside = false;
            return false;
        }

        internal virtual bool OverlapsSphere(Vector3 center, float radius)
        {
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);

        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override bool Cast(Vector3 origin, Vector3 dir, float radius, float maxDistance, out float distance, out Vector3 normal, out bool inside)
        {
            distance = 0f;
            normal = new Vector3(0f, 0f, 0f);
            inside = false;
            // Work in the box's local space; the ray parameter stays in world units.
            Vector3 s = ComponentMath.LossyScale(transform);
            Vector3 lo = ComponentMath.Sub(ComponentMath.ToLocal(transform, origin), center);
            Vector3 ld = ComponentMath.Sub(ComponentMath.ToLocal(transform, ComponentMath.Add(origin, dir)), ComponentMath.Add(lo, center));
            float[] o = { lo.x, lo.y, lo.z };
            float[] d = { ld.x, ld.y, ld.z };
            float[] sc = { s.x, s.y, s.z };
            float[] h = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                // Each half-extent grows by the radius, so a swept sphere meets a bigger box with
                // square corners. Casts near edges and corners can therefore hit where Unity's
                // rounded sweep would miss.
                float half = Math.Abs(h[i]) + (Math.Abs(sc[i]) > 1e-8f ? radius / Math.Abs(sc[i]) : 0f);
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < -half || o[i] > half)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-half - o[i]) / d[i];
                float t2 = (half - o[i]) / d[i];
                float enterSign = -1f;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                    enterSign = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                    sign = enterSign;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (tMax < 0f)
            {
                return false;
            }
            if (tMin < 0f || axis < 0)
            {
                inside = true;
                return true;
            }
            if (tMin > maxDistance)
            {
                return false;
            }
            distance = tMin;
            Vector3 ln = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            normal = ComponentMath.Normalize(ComponentMath.Rotate(transform.rotation, ln));
            return true;
        }

        internal override bool OverlapsSphere(Vector3 point, float radius)
        {
            // Closest point of the box to the sphere's centre, measured in world space.
            Vector3 l = ComponentMath.Sub(ComponentMath.ToLocal(transform, point), center);
            Vector3 h = ComponentMath.Mul(size, 0.5f);
            Vector3 c = new Vector3(
                Math.Max(-Math.Abs(h.x), Math.Min(Math.Abs(h.x), l.x)),
                Math.Max(-Math.Abs(h.y), Math.Min(Math.Abs(h.y), l.y)),
                Math.Max(-Math.Abs(h.z), Math.Min(Math.Abs(h.z), l.z)));
            Vector3 w = ComponentMath.ToWorld(transform, ComponentMath.Add(c, center));
            return ComponentMath.Length(ComponentMath.Sub(w, point)) <= radius;
        }
    }
}
