// Stand-in for the Unity engine: boxes for colliders, falling bodies, contacts, triggers and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

        // A box centred on the object; touching is not overlapping.
        internal bool Holds(Vector2 p, Vector2 half) =>
            Math.Abs(p.x - transform.position.x) < size.x / 2 + half.x && Math.Abs(p.y - transform.position.y) < size.y / 2 + half.y;
        internal bool Overlaps(Collider2D other) => other.Holds(transform.position, size * 0.5f);
    }

    public class BoxCollider2D : Collider2D { }
    /// <summary>
    /// A capsule is a plain box of its size here, without the rounded ends Unity gives it.
    /// </summary>
    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// Acts as on a body of mass 1, the Unity default; this stub has no mass.
        /// </summary>
        public void AddForce(Vector2 force) => velocity = velocity + force * Time.fixedDeltaTime;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Ground" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> contacts = new(), inside = new();

        static List<Collider2D> Colliders() =>
            GameObject.all.Where(g => g.active).SelectMany(g => g.components.OfType<Collider2D>()).ToList();

        internal static void Clear()
        {
            contacts.Clear();
            inside.Clear();
        }

        internal static Collider2D At(Vector2 p) => Colliders().FirstOrDefault(c => c.Holds(p, Vector2.zero));

        // Each body falls and moves along x, then y; a move into a new overlap is taken back.
        internal static void Step()
        {
            var all = Colliders();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var within = new HashSet<(Collider2D, Collider2D)>();
            foreach (var rb in all.Select(c => c.attachedRigidbody).Where(rb => rb != null).Distinct().ToList())
            {
                var me = rb.GetComponent<Collider2D>();
                rb.velocity.y -= 9.81f * Time.deltaTime;
                for (int axis = 0; axis < 2; axis++)
                {
                    var old = rb.transform.position;
                    rb.transform.position = axis == 0 ? old + new Vector3(rb.velocity.x * Time.deltaTime, 0) : old + new Vector3(0, rb.velocity.y * Time.deltaTime);
                    var blocking = all.Where(c => c.gameObject != rb.gameObject && !c.isTrigger && me.Overlaps(c)).ToList();
                    var now = rb.transform.position;
                    rb.transform.position = old;
                    blocking.RemoveAll(me.Overlaps);
                    if (blocking.Count == 0)
                    {
                        rb.transform.position = now;
                        continue;
                    }
                    if (axis == 0) rb.velocity.x = 0; else rb.velocity.y = 0;
                    foreach (var c in blocking)
                    {
                        touching.Add((me, c));
                        touching.Add((c, me));
                        if (contacts.Contains((me, c))) continue;
                        rb.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = c.gameObject });
                        c.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = rb.gameObject });
                    }
                }
                foreach (var t in all.Where(c => c.isTrigger && c.gameObject != rb.gameObject && me.Overlaps(c)))
                {
                    within.Add((me, t));
                    // Only the trigger's object hears OnTriggerEnter2D, and no exit or stay
                    // messages are sent; Unity also tells the entering object.
                    if (!inside.Contains((me, t))) t.gameObject.SendMessage("OnTriggerEnter2D", me);
                }
            }
            contacts = touching;
            inside = within;
        }

        // The nearest collider the ray crosses within distance; one that holds the origin is skipped.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            // The default mask of -1 includes Ignore Raycast, which Unity's default leaves out,
            // and skipping colliders that hold the origin differs from Unity's default, which
            // reports them at distance 0.
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            float length = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (length == 0) return new RaycastHit2D();
            var d = direction * (1 / length);
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && !c.Holds(origin, Vector2.zero)))
            {
                Vector2 low = (Vector2)c.transform.position - c.size * 0.5f, high = (Vector2)c.transform.position + c.size * 0.5f;
                float near = 0, far = distance;
                if (!Slab(origin.x, d.x, low.x, high.x, ref near, ref far) || !Slab(origin.y, d.y, low.y, high.y, ref near, ref far)) continue;
                if (near < hit.distance) hit = new RaycastHit2D { collider = c, distance = near };
            }
            return hit.collider == null ? new RaycastHit2D() : hit;
        }

        static bool Slab(float o, float d, float low, float high, ref float near, ref float far)
        {
            if (d == 0) return o >= low && o <= high;
            float a = (low - o) / d, b = (high - o) / d;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }
}
