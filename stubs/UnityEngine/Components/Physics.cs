// Stand-in for UnityEngine's Physics queries, RaycastHit, Collision, Rigidbody and joints: queries test the enabled colliders of active objects; no simulation runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Casts hand a normalized direction to every enabled collider on an active object whose layer
    /// is in the mask, and build hits from each collider's distance and normal. The single-hit
    /// forms keep the nearest hit.
    /// </summary>
    public struct RaycastHit
    {
        private Collider _collider;

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider
        {
            get { return _collider; }
        }

        public Transform transform
        {
            get { return _collider != null ? _collider.transform : null; }
        }

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            _collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;

        private static Vector3 _gravity = new Vector3(0f, -9.81f, 0f);

        public static Vector3 gravity
        {
            get { return _gravity; }
            set { _gravity = value; }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return SphereCast(origin, 0f, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return CastAll(origin, 0f, direction, maxDistance, layerMask).ToArray();
        }

        // The nearest hit; a sphere cast with radius 0 is a raycast.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit hit in CastAll(origin, radius, direction, maxDistance, layerMask))
            {
                // A ray that starts inside a collider does not hit it; a sphere cast reports it at distance 0.
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return CastAll(origin, radius, direction, maxDistance, layerMask).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in ActiveColliders(layerMask))
            {
                if (c.OverlapsSphere(position, radius))
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        private static List<RaycastHit> CastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = ComponentMath.Normalize(direction);
            if (ComponentMath.Length(dir) == 0f)
            {
                return hits;
            }
            foreach (Collider c in ActiveColliders(layerMask))
            {
                float distance;
                Vector3 normal;
                bool inside;
                if (!c.Cast(origin, dir, radius, maxDistance, out distance, out normal, out inside))
                {
                    continue;
                }
                if (inside)
                {
                    // Unity's sphere casts skip colliders that the sphere already overlaps at its
                    // start; this stub reports them at distance 0, with the origin as the point.
                    if (radius > 0f)
                    {
                        hits.Add(new RaycastHit(c, origin, ComponentMath.Mul(dir, -1f), 0f));
                    }
                    continue;
                }
                Vector3 point = ComponentMath.Sub(ComponentMath.Add(origin, ComponentMath.Mul(dir, distance)), ComponentMath.Mul(normal, radius));
                hits.Add(new RaycastHit(c, point, normal, distance));
            }
            return hits;
        }

        private static IEnumerable<Collider> ActiveColliders(int layerMask)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c != null && c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    yield return c;
                }
            }
        }
    }

    public class Collision
    {
        /// <summary>
        /// Nothing sets this, so collider and gameObject are always null here; Unity fills them
        /// from the other object in the contact.
        /// </summary>
        public Collider collider { get; }

        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; } = new Vector3(0f, 0f, 0f);

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public RigidbodyConstraints constraints { get; set; }
    }

    public class CharacterJoint : Component
    {
    }
}
