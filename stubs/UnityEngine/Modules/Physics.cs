// Stand-in for the Unity engine: physics (axis-aligned box colliders, raycasts, triggers, simple rigidbodies).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        // Strict overlap: boxes that only touch do not count (a grid of tiles is not one big contact).
        internal bool Overlaps(Bounds other)
        {
            Vector3 lo = min, hi = max, olo = other.min, ohi = other.max;
            return lo.x < ohi.x && hi.x > olo.x && lo.y < ohi.y && hi.y > olo.y && lo.z < ohi.z && hi.z > olo.z;
        }

        // Slab test: distance along the (normalized) direction where the ray enters, or -1 when it misses
        // or starts inside (a ray does not hit a collider that contains its origin).
        internal float Enter(Vector3 origin, Vector3 dir)
        {
            Vector3 lo = min, hi = max;
            double tMin = double.NegativeInfinity, tMax = double.PositiveInfinity;
            if (!Slab(origin.x, dir.x, lo.x, hi.x, ref tMin, ref tMax)) return -1f;
            if (!Slab(origin.y, dir.y, lo.y, hi.y, ref tMin, ref tMax)) return -1f;
            if (!Slab(origin.z, dir.z, lo.z, hi.z, ref tMin, ref tMax)) return -1f;
            if (tMax < tMin || tMin < 0) return -1f;
            return (float)tMin;
        }

        static bool Slab(float o, float d, float lo, float hi, ref double tMin, ref double tMax)
        {
            if (d == 0f) return o >= lo && o <= hi;
            double t1 = (lo - o) / (double)d, t2 = (hi - o) / (double)d;
            if (t1 > t2) { double t = t1; t1 = t2; t2 = t; }
            if (t1 > tMin) tMin = t1;
            if (t2 < tMax) tMax = t2;
            return tMin <= tMax;
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[6] = "Fence";
        }

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < names.Length; i++)
                if (names[i] != null && names[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public abstract Bounds bounds { get; }

        internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored: the box stays axis-aligned around the position plus the
                // scaled center, whereas Unity's bounds enclose the rotated box.
                Vector3 s = transform.lossyScale;
                Vector3 scale = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
                return new Bounds(c, new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z));
            }
        }
    }

    public class Rigidbody : Component
    {
        const float Damping = 1f; // fraction of velocity lost per second

        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true; // kept, but gravity is not simulated
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                // Force and acceleration change velocity at once, scaled by Time.deltaTime; Unity
                // collects them and applies them over the fixed time step in the next simulation
                // step.
                case ForceMode.Force: velocity += force * (Time.deltaTime / m); break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                case ForceMode.Impulse: velocity += force * (1f / m); break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public static void StepAll(float deltaTime)
        {
            foreach (Rigidbody body in EngineHost.All<Rigidbody>())
            {
                if (body.isKinematic || !body.gameObject.activeInHierarchy) continue;
                Vector3 v = body.velocity;
                if (v.x == 0f && v.y == 0f && v.z == 0f) continue;
                // The transform moves without any collider check, so bodies pass through each
                // other, unlike Unity's solver.
                body.transform.position = body.transform.position + v * deltaTime;
                // Every body loses speed even though no drag is set, unlike Unity, where the
                // default drag is zero: with deltaTime 0.25, velocity keeps 75%, and a step of one
                // second or more stops it.
                body.velocity = v * Math.Max(0f, 1f - Damping * deltaTime);
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            if (direction.sqrMagnitude == 0f) return false;
            Vector3 dir = direction.normalized;
            Collider best = null;
            float bestT = float.PositiveInfinity;
            foreach (Collider c in EngineHost.All<Collider>())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.bounds.Enter(origin, dir);
                if (t < 0f || t > maxDistance || t >= bestT) continue;
                best = c;
                bestT = t;
            }
            if (best == null) return false;
            hitInfo = new RaycastHit { collider = best, point = origin + dir * bestT, distance = bestT };
            return true;
        }

        // Trigger pairs that overlapped at the last step, in the order they began.
        static readonly List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();

        public static void StepTriggers()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in EngineHost.All<Collider>())
                if (c.Live) live.Add(c);

            Bounds[] bounds = new Bounds[live.Count];
            if (live.Exists(c => c.isTrigger))
                for (int i = 0; i < live.Count; i++) bounds[i] = live[i].bounds;
            var now = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
            {
                // Any overlap between a trigger and another live collider counts here; Unity sends
                // trigger messages only when one of the two objects has a Rigidbody.
                if (!live[i].isTrigger) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    // Each pair once, ordered by creation: (earlier, later).
                    if (j == i || (j < i && live[j].isTrigger)) continue;
                    Collider a = live[Math.Min(i, j)], b = live[Math.Max(i, j)];
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (bounds[i].Overlaps(bounds[j])) now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            }

            var events = new List<Action>();
            foreach (var pair in touching)
            {
                if (!Contains(now, pair))
                {
                    Collider a = pair.Key, b = pair.Value;
                    events.Add(() => Send(a, "OnTriggerExit", b));
                    events.Add(() => Send(b, "OnTriggerExit", a));
                }
            }
            foreach (var pair in now)
            {
                if (!Contains(touching, pair))
                {
                    Collider a = pair.Key, b = pair.Value;
                    events.Add(() => Send(a, "OnTriggerEnter", b));
                    events.Add(() => Send(b, "OnTriggerEnter", a));
                }
            }
            touching.Clear();
            touching.AddRange(now);
            foreach (Action e in events) e();
        }

        internal static void ResetState() { touching.Clear(); }

        static bool Contains(List<KeyValuePair<Collider, Collider>> list, KeyValuePair<Collider, Collider> pair)
        {
            foreach (var p in list)
                if (ReferenceEquals(p.Key, pair.Key) && ReferenceEquals(p.Value, pair.Value)) return true;
            return false;
        }

        static void Send(Collider self, string method, Collider other)
        {
            // SendMessage skips a destroyed object and inactive or disabled behaviours itself.
            if (self != null) EngineHost.SendMessageTo(self.gameObject, method, other);
        }
    }
}
