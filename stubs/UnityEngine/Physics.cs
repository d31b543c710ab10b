// Stand-in for Unity's 3D physics (UnityEngine): Rigidbody, BoxCollider, trigger and collision
// messages, Physics.Raycast and Physics2D.Linecast, on axis-aligned boxes. Plain but real: bodies
// fall, land on static solid boxes, and triggers report their overlaps.
using System.Collections.Generic;
using UnityStub;

namespace UnityEngine
{
    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public bool useGravity = true;
        internal Vector3 acceleration;

        /// <summary>An acceleration for the next physics step, on top of gravity.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => acceleration += force;
    }

    /// <summary>Present as a component only; nothing in the game moves a 2D body.</summary>
    public class Rigidbody2D : Component { }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The box in world space, scaled by the object's scale (rotation is not applied).</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                return new Bounds(transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z),
                    new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
            }
        }
    }

    /// <summary>
    /// Only the other object is carried here; Unity's Collision also gives the contact points,
    /// impulse, relative velocity, collider and rigidbody.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public bool hit;
        public static implicit operator bool(RaycastHit2D h) => h.hit;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float Eps = 1e-4f;

        static readonly HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Clear()
        {
            triggers.Clear();
            contacts.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider c in Colliders())
            {
                // Triggers are always skipped here, while Unity's default settings let raycasts
                // hit triggers.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (Inside(b, ray.origin)) continue;
                if (Hit(b, ray, maxDistance)) return true;
            }
            return false;
        }

        static bool Inside(Bounds b, Vector3 p)
        {
            Vector3 lo = b.min, hi = b.max;
            return p.x > lo.x && p.x < hi.x && p.y > lo.y && p.y < hi.y && p.z > lo.z && p.z < hi.z;
        }

        static bool Hit(Bounds b, Ray ray, float maxDistance)
        {
            float near = 0f, far = maxDistance + Eps;
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < lo[i] || o > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                if (t1 > t2) (t1, t2) = (t2, t1);
                near = Mathf.Max(near, t1);
                far = Mathf.Min(far, t2);
                if (near > far) return false;
            }
            return true;
        }

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled) list.Add(col);
            return list;
        }

        static bool Overlap(Bounds a, Bounds b, float eps)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            for (int i = 0; i < 3; i++)
                if (amin[i] >= bmax[i] - eps || bmin[i] >= amax[i] - eps) return false;
            return true;
        }

        /// <summary>One physics step: bodies accelerate and move, are pushed out of static solid boxes,
        /// then trigger and collision messages go to both sides.</summary>
        internal static void Step(float dt)
        {
            List<Collider> all = Colliders();
            var body = new bool[all.Count];
            var statics = new List<Collider>();
            for (int i = 0; i < all.Count; i++)
            {
                body[i] = all[i].gameObject.GetComponent<Rigidbody>() != null;
                if (!all[i].isTrigger && !body[i]) statics.Add(all[i]);
            }

            foreach (GameObject go in Engine.objects.ToArray())
            {
                var rb = go.GetComponent<Rigidbody>();
                if (rb == null || !go.activeInHierarchy) continue;
                if (rb.useGravity) rb.linearVelocity += gravity * dt;
                rb.linearVelocity += rb.acceleration * dt;
                rb.acceleration = Vector3.zero;
                var solids = new List<Collider>();
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled && !c.isTrigger) solids.Add(c);
                for (int axis = 0; axis < 3; axis++) MoveAxis(rb, axis, dt, solids, statics);
            }

            var touching = new HashSet<(Collider, Collider)>();
            var overlapping = new HashSet<(Collider, Collider)>();
            var box = new Bounds[all.Count];
            for (int i = 0; i < all.Count; i++) box[i] = all[i].bounds;
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((!body[i] && !body[j]) || a.gameObject == b.gameObject) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (Overlap(box[i], box[j], Eps)) overlapping.Add((a, b));
                    }
                    else if (body[i] != body[j] && Overlap(box[i], box[j], -0.02f)) touching.Add((a, b));
                }

            Report(triggers, overlapping, "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit", (a, b) => b);
            // The stay name is null, so OnCollisionStay is never sent here, unlike Unity, which
            // sends it on each physics step while the contact lasts.
            Report(contacts, touching, "OnCollisionEnter", null, "OnCollisionExit", (a, b) => new Collision { gameObject = b.gameObject });
        }

        static void Report(HashSet<(Collider, Collider)> known, HashSet<(Collider, Collider)> now, string enter, string stay, string exit,
            System.Func<Collider, Collider, object> arg)
        {
            foreach (var p in new List<(Collider, Collider)>(known))
                if (!now.Contains(p))
                {
                    known.Remove(p);
                    Both(p, exit, arg);
                }
            foreach (var p in now)
            {
                if (known.Add(p)) Both(p, enter, arg);
                if (stay != null) Both(p, stay, arg);
            }
        }

        static void Both((Collider a, Collider b) p, string method, System.Func<Collider, Collider, object> arg)
        {
            Engine.Send(p.a.gameObject, method, arg(p.a, p.b));
            Engine.Send(p.b.gameObject, method, arg(p.b, p.a));
        }

        static void MoveAxis(Rigidbody rb, int axis, float dt, List<Collider> solids, List<Collider> statics)
        {
            Vector3 v = rb.linearVelocity;
            Vector3 pos = rb.transform.position;
            pos[axis] += v[axis] * dt;
            rb.transform.position = pos;
            foreach (Collider s in solids)
                foreach (Collider t in statics)
                {
                    Bounds a = s.bounds, b = t.bounds;
                    if (!Overlap(a, b, Eps)) continue;
                    float down = a.max[axis] - b.min[axis], up = b.max[axis] - a.min[axis];
                    float push = down < up ? -down : up;
                    pos = rb.transform.position;
                    pos[axis] += push;
                    rb.transform.position = pos;
                    if (push * v[axis] < 0)
                    {
                        v[axis] = 0;
                        rb.linearVelocity = v;
                    }
                }
        }
    }

    public static class Physics2D
    {
        /// <summary>True when a solid box on the masked layers lies on the line between the points.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Vector3 d = (Vector3)end - (Vector3)start;
            // The line is tested against 3D boxes through Physics.Raycast, so it skips triggers
            // and boxes that hold the start point, and the result carries only the hit flag.
            // Unity's 2D casts use 2D colliders, by default also hit triggers and colliders they
            // start in, and report the collider and point.
            return new RaycastHit2D { hit = Physics.Raycast(new Ray(start, d), d.magnitude, layerMask) };
        }
    }
}
