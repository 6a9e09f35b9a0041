// Stand-in for Unity's 2D physics: box and circle colliders placed by their transforms,
// overlap and box-cast queries over enabled colliders of active objects by layer mask,
// Rigidbody2D moving by its velocity (with gravity), trigger messages. The only contact solved:
// a dynamic body coming down onto a solid collider without a body stops on its top. The layer
// collision matrix (IgnoreLayerCollision, as Project Settings > Physics 2D) keeps both apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool simulated = true;
        public RigidbodyType2D bodyType;
        internal float lastBottom = float.NegativeInfinity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Center => transform.TransformPoint(offset);
        internal abstract Vector2 HalfExtents { get; }
        internal virtual bool IsCircle => false;
        internal virtual float Radius => 0f;

        internal bool Overlaps(Vector2 center, Vector2 half, bool circle, float radius)
        {
            if (IsCircle && circle)
                return (Center - center).magnitude <= Radius + radius;
            if (IsCircle || circle)
            {
                Vector2 c = IsCircle ? Center : center;
                float r = IsCircle ? Radius : radius;
                Vector2 bc = IsCircle ? center : Center;
                Vector2 bh = IsCircle ? half : HalfExtents;
                float dx = Math.Max(Math.Abs(c.x - bc.x) - bh.x, 0f);
                float dy = Math.Max(Math.Abs(c.y - bc.y) - bh.y, 0f);
                return dx * dx + dy * dy <= r * r;
            }
            Vector2 h = HalfExtents;
            return Math.Abs(Center.x - center.x) <= h.x + half.x && Math.Abs(Center.y - center.y) <= h.y + half.y;
        }

        internal bool Overlaps(Collider2D other) => Overlaps(other.Center, other.HalfExtents, other.IsCircle, other.Radius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfExtents { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool IsCircle => true;
        internal override float Radius => radius * Math.Abs(transform.lossyScale.x);
        internal override Vector2 HalfExtents => new Vector2(Radius, Radius);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly int[] _ignored = new int[32];

        static Physics2D() => Host.onReset += () => Array.Clear(_ignored, 0, 32);

        // The layer collision matrix: colliders on the two layers get no trigger message and no contact.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            _ignored[layer1] = ignore ? _ignored[layer1] | 1 << layer2 : _ignored[layer1] & ~(1 << layer2);
            _ignored[layer2] = ignore ? _ignored[layer2] | 1 << layer1 : _ignored[layer2] & ~(1 << layer1);
        }

        static bool Meet(Collider2D a, Collider2D b) => (_ignored[a.gameObject.layer] & 1 << b.gameObject.layer) == 0;

        static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Engine.FindObjects(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        public static int OverlapBoxNonAlloc(Vector2 point, Vector2 size, float angle, Collider2D[] results, int layerMask = -1) =>
            Fill(Colliders(layerMask).Where(c => c.Overlaps(point, size * 0.5f, false, 0f)), results);

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = -1) =>
            Fill(Colliders(layerMask).Where(c => c.Overlaps(point, Vector2.zero, true, radius)), results);

        static int Fill(IEnumerable<Collider2D> found, Collider2D[] results)
        {
            int n = 0;
            foreach (var c in found)
            {
                if (n >= results.Length)
                    break;
                results[n++] = c;
            }
            return n;
        }

        // Sweeps the box along the direction in small steps; the first collider met.
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask = -1)
        {
            direction = direction.normalized;
            var colliders = Colliders(layerMask).Where(c => !c.isTrigger).ToArray();
            const int steps = 20;
            for (int i = 0; i <= steps; i++)
            {
                float d = distance * i / steps;
                Vector2 p = origin + direction * d;
                var hit = colliders.FirstOrDefault(c => c.Overlaps(p, size * 0.5f, false, 0f));
                if (hit != null)
                    return new RaycastHit2D { collider = hit };
            }
            return default;
        }

        // One physics step: bodies move by their velocity, then trigger messages.
        internal static void Simulate(float dt)
        {
            if (dt <= 0f)
                return;
            var all = Colliders(-1).ToArray();
            foreach (var body in Engine.FindObjects(typeof(Rigidbody2D)).Cast<Rigidbody2D>().ToArray())
            {
                if (!body.simulated || body.bodyType == RigidbodyType2D.Static)
                    continue;
                float before = Bottom(body);
                if (body.bodyType == RigidbodyType2D.Dynamic)
                    body.velocity += gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
                if (body.bodyType == RigidbodyType2D.Dynamic)
                    Land(body, Math.Max(before, body.lastBottom), all);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    var a = all[i];
                    var b = all[j];
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !Meet(a, b) || !a.Overlaps(b))
                        continue;
                    now.Add((a, b));
                    string message = _touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    Send(a, b, message);
                }
            foreach (var pair in _touching.Where(p => !now.Contains(p)).ToArray())
                if (pair.Item1 != null && pair.Item2 != null)
                    Send(pair.Item1, pair.Item2, "OnTriggerExit2D");
            _touching.Clear();
            _touching.UnionWith(now);
        }

        static float Bottom(Rigidbody2D body)
        {
            var own = body.GetComponent<Collider2D>();
            return own == null ? float.NegativeInfinity : own.Center.y - own.HalfExtents.y;
        }

        // A dynamic body coming down through the top of a solid collider without a body of its own stops on that top.
        static void Land(Rigidbody2D body, float from, Collider2D[] colliders)
        {
            var own = body.GetComponent<Collider2D>();
            if (own == null || own.isTrigger || !own.enabled)
                return;
            float bottom = Bottom(body);
            if (body.velocity.y <= 0f)
                foreach (var c in colliders)
                {
                    float top = c.Center.y + c.HalfExtents.y;
                    if (c.isTrigger || c.attachedRigidbody != null || !Meet(own, c) || bottom >= top || from < top - 1e-3f || Math.Abs(c.Center.x - own.Center.x) > c.HalfExtents.x + own.HalfExtents.x)
                        continue;
                    body.transform.position += new Vector3(0f, top - bottom, 0f);
                    body.velocity = new Vector2(body.velocity.x, 0f);
                    bottom = top;
                }
            body.lastBottom = bottom;
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            foreach (var c in a.gameObject.GetComponents<MonoBehaviour>())
                if (c.isActiveAndEnabled && !b.destroyed)
                    Engine.Call(c, message, b);
            foreach (var c in b.gameObject.GetComponents<MonoBehaviour>())
                if (c.isActiveAndEnabled && !a.destroyed)
                    Engine.Call(c, message, a);
        }
    }
}
