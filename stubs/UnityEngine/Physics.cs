// Stand-in for the Unity engine's physics and cameras: box colliders, triggers, rays and view frustums.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box of the given size around its object's position.
    /// </summary>
    public class Collider : Component
    {
        private static int _count;
        internal readonly int id = _count++;
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Ignores rotation and scale, unlike a Unity BoxCollider, whose world bounds follow its
        /// whole transform; here a rotated or scaled object still gets an upright box of exactly
        /// size.
        /// </summary>
        internal Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider is filled in; Unity's RaycastHit also gives point, normal and
        /// distance.
        /// </summary>
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // Each active collider the ray enters within the distance; one that holds the origin is skipped.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            var hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Bounds b = c.bounds;
                if (b.Contains(origin))
                {
                    continue;
                }
                float near = 0, far = distance;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = origin[axis], v = d[axis], min = b.min[axis], max = b.max[axis];
                    if (Math.Abs(v) < 1e-6f)
                    {
                        if (o < min || o > max)
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float t1 = (min - o) / v, t2 = (max - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    hits.Add(new RaycastHit { collider = c });
                }
            }
            return hits.ToArray();
        }

        // After a fixed step: trigger pairs that begin, go on or stop overlapping.
        internal static void Step()
        {
            Collider[] active = Object.FindObjectsOfType<Collider>().OrderBy(c => c.id).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < active.Length; i++)
            {
                for (int j = i + 1; j < active.Length; j++)
                {
                    // Unlike Unity, neither collider needs a Rigidbody: any pair where one is a
                    // trigger and the boxes touch, shared faces included, counts.
                    if ((active[i].isTrigger || active[j].isTrigger) && active[i].bounds.Intersects(active[j].bounds))
                    {
                        now.Add((active[i], active[j]));
                    }
                }
            }
            foreach (var pair in now)
            {
                Trigger(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
            {
                Trigger(pair, "OnTriggerExit");
            }
            touching = now;
        }

        private static void Trigger((Collider a, Collider b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>())
                {
                    // Disabled behaviours get no trigger message in this stub, unlike Unity, which
                    // still sends trigger events to disabled MonoBehaviours.
                    if (!behaviour.destroyed && behaviour.enabled && self.gameObject.activeInHierarchy)
                    {
                        Engine.Send(behaviour, message, other);
                    }
                }
            }
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        internal Vector3 min { get { return center - extents; } }
        internal Vector3 max { get { return center + extents; } }

        internal bool Contains(Vector3 p)
        {
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
        }

        internal bool Intersects(Bounds o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normal, point) + distance; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
    }

    public static class GeometryUtility
    {
        // Left, right, bottom, top, near and far, each facing into the view; the view is square.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 pos = camera.transform.position, f = camera.transform.forward.normalized;
            Vector3 right = Vector3.Cross(new Vector3(0, 1, 0), f);
            right = right.sqrMagnitude < 1e-6f ? new Vector3(1, 0, 0) : right.normalized;
            Vector3 up = Vector3.Cross(f, right);
            float half = camera.fieldOfView * 0.5f * (float)Math.PI / 180, cos = (float)Math.Cos(half), sin = (float)Math.Sin(half);
            return new[]
            {
                new Plane(right * cos + f * sin, pos),
                new Plane(right * -cos + f * sin, pos),
                new Plane(up * cos + f * sin, pos),
                new Plane(up * -cos + f * sin, pos),
                new Plane(f, pos + f * camera.nearClipPlane),
                new Plane(f * -1, pos + f * camera.farClipPlane),
            };
        }

        // False where the box lies wholly behind one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 corner = bounds.center + new Vector3(
                    Math.Sign(p.normal.x) * bounds.extents.x, Math.Sign(p.normal.y) * bounds.extents.y, Math.Sign(p.normal.z) * bounds.extents.z);
                if (p.GetDistanceToPoint(corner) < 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
