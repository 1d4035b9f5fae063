// Stand-in for Unity's 2D physics: bodies that move under velocity, forces and gravity,
// box and circle colliders, contact and trigger messages, raycast and overlap circle.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool simulated = true;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        internal Vector2 force;

        internal bool Dynamic => simulated && bodyType == RigidbodyType2D.Dynamic;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        /// <summary>
        /// The position is ignored, so only the velocity changes. Unity's `AddForceAtPosition` also
        /// adds torque when the position is off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector2 f, Vector2 position, ForceMode2D mode = ForceMode2D.Force) => AddForce(f, mode);
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 Center => transform.TransformPoint(offset);
        internal float Angle => transform.eulerAngles.z * Mathf.Deg2Rad;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 Half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }



    public class HingeJoint2D : Behaviour
    {
        public Vector2 anchor;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly bool[,] ignoredLayers = new bool[32, 32];

        /// <summary>The project's layer collision matrix: ignored pairs never touch.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) => ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
        internal static void ResetLayerCollisions() => Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();

        internal static void Step(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.simulated))
            {
                if (body.bodyType == RigidbodyType2D.Dynamic)
                    body.velocity += (body.force / body.mass + gravity * body.gravityScale) * dt;
                body.force = Vector2.zero;
                if (body.bodyType != RigidbodyType2D.Static)
                    body.transform.position = (Vector2)body.transform.position + body.velocity * dt;
            }

            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var enters = new List<(Collider2D a, Collider2D b, Vector2 n, Vector2 p, float depth)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra != null && ra == rb || ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
                    if (!Overlap(a, b, out Vector2 n, out Vector2 p, out float depth)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool counts = trigger ? Simulated(ra) || Simulated(rb) : (ra != null && ra.Dynamic) || (rb != null && rb.Dynamic);
                    if (!counts) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) enters.Add((a, b, n, p, depth));
                    else if (!trigger) Resolve(a, b, n, depth);
                }
            touching = now;

            // Only Enter messages are sent here. Pairs that stay in contact get no
            // `OnCollisionStay2D` or `OnTriggerStay2D`, and pairs that part get no Exit message.
            // Unity sends all three.
            foreach (var (a, b, n, p, depth) in enters)
            {
                if (a.destroyed || b.destroyed) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                    continue;
                }
                Vector2 va = a.attachedRigidbody?.velocity ?? Vector2.zero, vb = b.attachedRigidbody?.velocity ?? Vector2.zero;
                Resolve(a, b, n, depth);
                Send(a, "OnCollisionEnter2D", MakeCollision(a, b, n, p, va - vb));
                Send(b, "OnCollisionEnter2D", MakeCollision(b, a, -n, p, vb - va));
            }
        }

        static bool Simulated(Rigidbody2D body) => body != null && body.simulated;

        static Collision2D MakeCollision(Collider2D self, Collider2D other, Vector2 normal, Vector2 point, Vector2 relative) => new Collision2D
        {
            collider = other, otherCollider = self, relativeVelocity = relative,
            contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self } }
        };

        static void Send(Collider2D target, string message, object arg)
        {
            if (target.destroyed) return;
            target.gameObject.SendMessage(message, arg);
            var body = target.attachedRigidbody;
            if (body != null && body.gameObject != target.gameObject && !body.destroyed) body.gameObject.SendMessage(message, arg);
        }

        /// <summary>A dynamic body on a collider without a dynamic body is pushed out and loses the speed into it;
        /// two dynamic bodies are pushed apart and share their speed along the normal by mass, with no bounce.</summary>
        static void Resolve(Collider2D a, Collider2D b, Vector2 n, float depth)
        {
            // Only speed along the normal changes, so a body sliding along a surface keeps its
            // tangential speed. In Unity the default physics material applies friction.
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            bool da = ra != null && ra.Dynamic, db = rb != null && rb.Dynamic;
            if (da && !db) PushOut(ra, n, depth);
            else if (db && !da) PushOut(rb, -n, depth);
            else if (da && db)
            {
                float share = rb.mass / (ra.mass + rb.mass);
                ra.transform.position = (Vector2)ra.transform.position + n * depth * share;
                rb.transform.position = (Vector2)rb.transform.position - n * depth * (1 - share);
                float speedA = Vector2.Dot(ra.velocity, n), speedB = Vector2.Dot(rb.velocity, n);
                if (speedA - speedB >= 0) return;
                float common = (ra.mass * speedA + rb.mass * speedB) / (ra.mass + rb.mass);
                ra.velocity += (common - speedA) * n;
                rb.velocity += (common - speedB) * n;
            }
        }

        static void PushOut(Rigidbody2D body, Vector2 n, float depth)
        {
            body.transform.position = (Vector2)body.transform.position + n * depth;
            float into = Vector2.Dot(body.velocity, n);
            if (into < 0) body.velocity -= into * n;
        }

        static Vector2 Rotate(Vector2 v, float angle) => new Vector2(v.x * Mathf.Cos(angle) - v.y * Mathf.Sin(angle), v.x * Mathf.Sin(angle) + v.y * Mathf.Cos(angle));

        /// <summary>True when they overlap; n points from b towards a, depth is how far a is inside b.</summary>
        internal static bool Overlap(Collider2D a, Collider2D b, out Vector2 n, out Vector2 point, out float depth)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                Vector2 d = ca.Center - cb.Center;
                float r = ca.WorldRadius + cb.WorldRadius, dist = d.magnitude;
                n = dist > 1e-6f ? d / dist : Vector2.up;
                depth = r - dist;
                point = cb.Center + n * cb.WorldRadius;
                return dist < r;
            }
            if (a is BoxCollider2D && b is CircleCollider2D)
            {
                bool hit = Overlap(b, a, out n, out point, out depth);
                n = -n;
                return hit;
            }
            if (a is CircleCollider2D circle && b is BoxCollider2D box)
            {
                Vector2 local = Rotate(circle.Center - box.Center, -box.Angle), half = box.Half;
                Vector2 closest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
                float r = circle.WorldRadius;
                Vector2 ln;
                if (closest == local)
                {
                    float dx = half.x - Math.Abs(local.x), dy = half.y - Math.Abs(local.y);
                    ln = dx < dy ? new Vector2(Mathf.Sign(local.x), 0) : new Vector2(0, Mathf.Sign(local.y));
                    depth = (dx < dy ? dx : dy) + r;
                }
                else
                {
                    Vector2 d = local - closest;
                    ln = d.normalized;
                    depth = r - d.magnitude;
                }
                n = Rotate(ln, box.Angle);
                point = box.Center + Rotate(closest, box.Angle);
                return depth > 0;
            }
            var A = (BoxCollider2D)a; var B = (BoxCollider2D)b;
            Vector2 delta = A.Center - B.Center;
            n = Vector2.up; depth = float.MaxValue; point = (A.Center + B.Center) / 2;
            foreach (var axis in new[] { Rotate(Vector2.right, A.Angle), Rotate(Vector2.up, A.Angle), Rotate(Vector2.right, B.Angle), Rotate(Vector2.up, B.Angle) })
            {
                float overlap = Extent(A, axis) + Extent(B, axis) - Math.Abs(Vector2.Dot(delta, axis));
                if (overlap <= 0) return false;
                if (overlap < depth) { depth = overlap; n = Vector2.Dot(delta, axis) >= 0 ? axis : -axis; }
            }
            return true;
        }

        static float Extent(BoxCollider2D box, Vector2 axis) =>
            Math.Abs(Vector2.Dot(Rotate(new Vector2(box.Half.x, 0), box.Angle), axis)) + Math.Abs(Vector2.Dot(Rotate(new Vector2(0, box.Half.y), box.Angle), axis));

        internal static bool Contains(Collider2D c, Vector2 p)
        {
            if (c is CircleCollider2D circle) return (p - circle.Center).magnitude <= circle.WorldRadius;
            var box = (BoxCollider2D)c;
            Vector2 local = Rotate(p - box.Center, -box.Angle);
            return Math.Abs(local.x) <= box.Half.x + 1e-5f && Math.Abs(local.y) <= box.Half.y + 1e-5f;
        }

        /// <summary>The nearest collider along the ray, leaving out those that hold the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            Vector2 dir = direction.normalized;
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (var c in Colliders())
            {
                // A collider holding the origin is skipped. Unity, with its default
                // `queriesStartInColliders`, reports such a collider as a hit at distance zero.
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || Contains(c, origin)) continue;
                if (!RayHit(c, origin, dir, out float t, out Vector2 normal) || t > distance || t >= best.distance) continue;
                best = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t, normal = normal };
            }
            return best.collider == null ? default : best;
        }

        static bool RayHit(Collider2D c, Vector2 o, Vector2 d, out float t, out Vector2 normal)
        {
            normal = Vector2.zero; t = 0;
            if (c is CircleCollider2D circle)
            {
                Vector2 m = o - circle.Center;
                float r = circle.WorldRadius, bq = Vector2.Dot(m, d), cq = m.sqrMagnitude - r * r, disc = bq * bq - cq;
                if (disc < 0) return false;
                t = -bq - Mathf.Sqrt(disc);
                if (t < 0) return false;
                normal = (o + d * t - circle.Center).normalized;
                return true;
            }
            var box = (BoxCollider2D)c;
            Vector2 lo = Rotate(o - box.Center, -box.Angle), ld = Rotate(d, -box.Angle), h = box.Half;
            float tmin = float.MinValue, tmax = float.MaxValue;
            Vector2 ln = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float p = axis == 0 ? lo.x : lo.y, v = axis == 0 ? ld.x : ld.y, e = axis == 0 ? h.x : h.y;
                if (Math.Abs(v) < 1e-8f) { if (Math.Abs(p) > e) return false; continue; }
                float t1 = (-e - p) / v, t2 = (e - p) / v;
                float sign = -1;
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; sign = 1; }
                if (t1 > tmin) { tmin = t1; ln = axis == 0 ? new Vector2(sign, 0) : new Vector2(0, sign); }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;
            t = tmin;
            normal = Rotate(ln, box.Angle);
            return true;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            // Unlike Unity's query, this creates a real `GameObject` with a `CircleCollider2D` and
            // destroys it again before returning.
            var probe = new GameObject("probe").AddComponent<CircleCollider2D>();
            probe.transform.position = point;
            probe.radius = radius;
            var found = Colliders().Where(c => c != probe && (layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(probe, c, out _, out _, out _)).ToArray();
            Engine.DestroyNow(probe.gameObject);
            return found;
        }
    }
}
