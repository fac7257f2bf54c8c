// Stand-in for the Unity engine: physics on axis-aligned boxes that ignore rotation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Vector3 min { get { return transform.position; } }
        internal virtual Vector3 max { get { return transform.position; } }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        internal bool Overlaps(Collider other)
        {
            const float eps = 1e-4f;
            Vector3 a0 = min, a1 = max, b0 = other.min, b1 = other.max;
            return a0.x < b1.x - eps && a1.x > b0.x + eps
                && a0.y < b1.y - eps && a1.y > b0.y + eps
                && a0.z < b1.z - eps && a1.z > b0.z + eps;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Unity scales the box by the transform's lossy scale and rotates it, but here only
        /// position, center and size count.
        /// </summary>
        internal override Vector3 min { get { return transform.position + center - size / 2; } }
        internal override Vector3 max { get { return transform.position + center + size / 2; } }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        internal float fallSpeed;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            // Unity's Ray constructor normalizes the direction, but this one stores it as given.
            // Raycast distances are therefore measured in multiples of the direction's length.
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Unity's RaycastHit also carries point, normal, distance and collider, but only the
        /// transform is filled here.
        /// </summary>
        public Transform transform;
    }

    public static class Physics
    {
        const float Gravity = 9.81f;
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            contacts.Clear();
        }

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.liveObjects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider col && col.enabled && !col.destroyed)
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        internal static void Step()
        {
            List<Collider> colliders = Colliders();

            // gravity, and rest on the top of a solid collider that a falling body comes to overlap
            foreach (GameObject go in Engine.liveObjects.ToArray())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || !go.activeInHierarchy)
                {
                    continue;
                }
                if (rb.isKinematic || !rb.useGravity)
                {
                    rb.fallSpeed = 0;
                    continue;
                }
                rb.fallSpeed += Gravity * Engine.FrameTime;
                go.transform.position += Vector3.down * (rb.fallSpeed * Engine.FrameTime);
                float lift = 0;
                foreach (Collider own in colliders)
                {
                    if (own.isTrigger || own.attachedRigidbody != rb)
                    {
                        continue;
                    }
                    foreach (Collider other in colliders)
                    {
                        if (!other.isTrigger && other.attachedRigidbody != rb && own.Overlaps(other))
                        {
                            lift = Math.Max(lift, other.max.y - own.min.y);
                        }
                    }
                }
                // Only the falling body is lifted, and no OnCollisionEnter, OnCollisionStay or
                // OnCollisionExit is ever sent, unlike Unity's solid contacts.
                if (lift > 0)
                {
                    go.transform.position += Vector3.up * lift;
                    rb.fallSpeed = 0;
                }
            }

            // triggers: Enter on the first step two colliders overlap, Stay while they do, Exit after
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in colliders)
            {
                Rigidbody rb = a.attachedRigidbody;
                if (rb == null)
                {
                    continue;
                }
                foreach (Collider b in colliders)
                {
                    if (b == a || !(a.isTrigger || b.isTrigger) || b.attachedRigidbody == rb || !a.Overlaps(b))
                    {
                        continue;
                    }
                    if (b.attachedRigidbody != null && b.id < a.id)
                    {
                        continue;
                    }
                    now.Add((a, b));
                }
            }
            foreach ((Collider, Collider) pair in now)
            {
                Notify(pair, contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach ((Collider, Collider) pair in contacts)
            {
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed)
                {
                    Notify(pair, "OnTriggerExit");
                }
            }
            contacts = now;
        }

        static void Notify((Collider, Collider) pair, string message)
        {
            Tell(pair.Item1, pair.Item2, message);
            Tell(pair.Item2, pair.Item1, message);
        }

        static void Tell(Collider receiver, Collider other, string message)
        {
            foreach (Component c in receiver.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && receiver.gameObject.live)
                {
                    Engine.Send(mb, message, other);
                }
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                // A ray that starts inside a box gets distance 0 here and counts as a hit, whereas
                // Unity does not detect colliders that contain the ray origin.
                float t = Intersect(ray, c.min, c.max);
                if (t >= 0 && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { transform = c.transform };
                }
            }
            return best != float.MaxValue;
        }

        // Slab test: distance along the ray to the box, or -1.
        static float Intersect(Ray ray, Vector3 min, Vector3 max)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return -1;
                }
            }
            return near;
        }
    }
}
