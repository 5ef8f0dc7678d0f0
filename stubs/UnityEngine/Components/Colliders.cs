// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider: shapes in world space that Physics queries test.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        // World-space axis-aligned box around the shape.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, new Vector3(0f, 0f, 0f)); }
        }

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

        // Bounds of the eight corners of a local box, taken to world space.
        internal Bounds BoundsOfLocalBox(Vector3 center, Vector3 half)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    center.x + ((i & 1) == 0 ? -half.x : half.x),
                    center.y + ((i & 2) == 0 ? -half.y : half.y),
                    center.z + ((i & 4) == 0 ? -half.z : half.z));
                Vector3 w = ComponentMath.ToWorld(transform, corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
            Vector3 c = ComponentMath.Mul(ComponentMath.Add(min, max), 0.5f);
            return new Bounds(c, ComponentMath.Sub(max, min));
        }

        // Ray against a sphere; shared by the sphere and capsule shapes.
        internal static bool CastSphere(Vector3 origin, Vector3 dir, Vector3 center, float r, out float t, out bool inside)
        {
            Vector3 m = ComponentMath.Sub(origin, center);
            float b = ComponentMath.Dot(m, dir);
            float c = ComponentMath.Dot(m, m) - r * r;
            t = 0f;
            inside = c <= 0f;
            if (inside)
            {
                return true;
            }
            if (b > 0f)
            {
                return false;
            }
            float disc = b * b - c;
            if (disc < 0f)
            {
                return false;
            }
            t = -b - (float)Math.Sqrt(disc);
            return true;
        }

        internal static float MaxAbs(float a, float b)
        {
            return Math.Max(Math.Abs(a), Math.Abs(b));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);

        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        public override Bounds bounds
        {
            get { return BoundsOfLocalBox(center, ComponentMath.Mul(size, 0.5f)); }
        }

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

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);

        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter
        {
            get { return ComponentMath.ToWorld(transform, center); }
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = ComponentMath.LossyScale(transform);
                return Math.Abs(radius) * MaxAbs(MaxAbs(s.x, s.y), s.z);
            }
        }

        public override Bounds bounds
        {
            get
            {
                float r = WorldRadius * 2f;
                return new Bounds(WorldCenter, new Vector3(r, r, r));
            }
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float castRadius, float maxDistance, out float distance, out Vector3 normal, out bool inside)
        {
            normal = new Vector3(0f, 0f, 0f);
            Vector3 c = WorldCenter;
            if (!CastSphere(origin, dir, c, WorldRadius + castRadius, out distance, out inside))
            {
                return false;
            }
            if (inside)
            {
                return true;
            }
            if (distance > maxDistance)
            {
                return false;
            }
            normal = ComponentMath.Normalize(ComponentMath.Sub(ComponentMath.Add(origin, ComponentMath.Mul(dir, distance)), c));
            return true;
        }

        internal override bool OverlapsSphere(Vector3 point, float r)
        {
            return ComponentMath.Length(ComponentMath.Sub(point, WorldCenter)) <= WorldRadius + r;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        // 0, 1, 2: the capsule's length runs along local X, Y or Z.
        public int direction { get; set; } = 1;

        // World end points of the capsule's core segment and its world radius.
        private void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = ComponentMath.LossyScale(transform);
            float[] sc = { s.x, s.y, s.z };
            int ax = Math.Max(0, Math.Min(2, direction));
            r = Math.Abs(radius) * MaxAbs(sc[(ax + 1) % 3], sc[(ax + 2) % 3]);
            float halfCore = Math.Max(0f, Math.Abs(height) * Math.Abs(sc[ax]) * 0.5f - r);
            Vector3 axisLocal = new Vector3(ax == 0 ? 1f : 0f, ax == 1 ? 1f : 0f, ax == 2 ? 1f : 0f);
            Vector3 axisWorld = ComponentMath.Normalize(ComponentMath.Rotate(transform.rotation, axisLocal));
            Vector3 c = ComponentMath.ToWorld(transform, center);
            a = ComponentMath.Sub(c, ComponentMath.Mul(axisWorld, halfCore));
            b = ComponentMath.Add(c, ComponentMath.Mul(axisWorld, halfCore));
        }

        private static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = ComponentMath.Sub(b, a);
            float len2 = ComponentMath.Dot(ab, ab);
            float t = len2 > 1e-10f ? Math.Max(0f, Math.Min(1f, ComponentMath.Dot(ComponentMath.Sub(p, a), ab) / len2)) : 0f;
            return ComponentMath.Add(a, ComponentMath.Mul(ab, t));
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 a;
                Vector3 b;
                float r;
                Segment(out a, out b, out r);
                Vector3 min = new Vector3(Math.Min(a.x, b.x) - r, Math.Min(a.y, b.y) - r, Math.Min(a.z, b.z) - r);
                Vector3 max = new Vector3(Math.Max(a.x, b.x) + r, Math.Max(a.y, b.y) + r, Math.Max(a.z, b.z) + r);
                return new Bounds(ComponentMath.Mul(ComponentMath.Add(min, max), 0.5f), ComponentMath.Sub(max, min));
            }
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, float castRadius, float maxDistance, out float distance, out Vector3 normal, out bool inside)
        {
            Vector3 a;
            Vector3 b;
            float r;
            Segment(out a, out b, out r);
            r += castRadius;
            distance = 0f;
            normal = new Vector3(0f, 0f, 0f);
            inside = ComponentMath.Length(ComponentMath.Sub(origin, ClosestOnSegment(a, b, origin))) <= r;
            if (inside)
            {
                return true;
            }
            float best = float.PositiveInfinity;
            float t;
            bool dummy;
            // The two end caps.
            if (CastSphere(origin, dir, a, r, out t, out dummy) && t < best)
            {
                best = t;
            }
            if (CastSphere(origin, dir, b, r, out t, out dummy) && t < best)
            {
                best = t;
            }
            // The cylinder between them.
            Vector3 ab = ComponentMath.Sub(b, a);
            float len = ComponentMath.Length(ab);
            if (len > 1e-6f)
            {
                Vector3 axis = ComponentMath.Mul(ab, 1f / len);
                Vector3 m = ComponentMath.Sub(origin, a);
                Vector3 dp = ComponentMath.Sub(dir, ComponentMath.Mul(axis, ComponentMath.Dot(dir, axis)));
                Vector3 mp = ComponentMath.Sub(m, ComponentMath.Mul(axis, ComponentMath.Dot(m, axis)));
                float qa = ComponentMath.Dot(dp, dp);
                float qb = ComponentMath.Dot(mp, dp);
                float qc = ComponentMath.Dot(mp, mp) - r * r;
                float disc = qb * qb - qa * qc;
                if (qa > 1e-10f && disc >= 0f)
                {
                    float tc = (-qb - (float)Math.Sqrt(disc)) / qa;
                    float along = ComponentMath.Dot(ComponentMath.Add(m, ComponentMath.Mul(dir, tc)), axis);
                    if (tc >= 0f && along >= 0f && along <= len && tc < best)
                    {
                        best = tc;
                    }
                }
            }
            if (float.IsPositiveInfinity(best) || best > maxDistance)
            {
                return false;
            }
            distance = best;
            Vector3 hit = ComponentMath.Add(origin, ComponentMath.Mul(dir, best));
            normal = ComponentMath.Normalize(ComponentMath.Sub(hit, ClosestOnSegment(a, b, hit)));
            return true;
        }

        internal override bool OverlapsSphere(Vector3 point, float r)
        {
            Vector3 a;
            Vector3 b;
            float cr;
            Segment(out a, out b, out cr);
            return ComponentMath.Length(ComponentMath.Sub(point, ClosestOnSegment(a, b, point))) <= cr + r;
        }
    }
}
