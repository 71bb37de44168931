// Stand-in for Unity's engine: 2D physics with axis-aligned boxes, triggers and queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic
    }

    public enum ForceMode2D
    {
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        // Linear drag, as set in the editor.
        public float drag { get; set; }
        public float gravityScale { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;

        // An impulse moves a Dynamic body only.
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // The impulse is added to the velocity as it is, as if every body had a mass of 1, and
            // the mode argument is ignored; Unity divides an impulse by the body's mass.
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += force;
            }
        }

        internal void Move(float dt)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                Vector2 v = velocity + new Vector2(0, -9.81f * gravityScale) * dt;
                velocity = v * (1f / (1f + dt * drag));
            }
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        internal bool Live => enabled && gameObject.activeInHierarchy && (attachedRigidbody == null || attachedRigidbody.simulated);

        // The box in the world: its centre and half size.
        internal abstract (Vector2 c, Vector2 h) Box { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal override (Vector2 c, Vector2 h) Box
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The box is centred on the transform's position, takes only the scale and never
                // turns; Unity's BoxCollider2D also shifts the box by its offset and rotates it
                // with the transform.
                return (transform.position, new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        public const int AllLayers = ~0;
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            Engine.objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.Live).ToList();

        // Overlap on each axis; both above zero when the boxes overlap, at zero when they touch.
        static Vector2 Overlap(Collider2D a, Collider2D b)
        {
            var (ca, ha) = a.Box;
            var (cb, hb) = b.Box;
            return new Vector2(ha.x + hb.x - Math.Abs(ca.x - cb.x), ha.y + hb.y - Math.Abs(ca.y - cb.y));
        }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            // Moving bodies changes where colliders are, not which ones take part.
            List<Collider2D> all = Colliders();
            List<Collider2D> solids = all.Where(c => !c.isTrigger).ToList();
            foreach (Rigidbody2D rb in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody2D>()).Where(r => r.simulated).ToList())
            {
                rb.Move(dt);
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    Solve(rb, solids);
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i];
                    Collider2D b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody;
                    Rigidbody2D rb = b.attachedRigidbody;
                    Vector2 o = Overlap(a, b);
                    if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb && o.x >= -0.01f && o.y >= -0.01f)
                    {
                        now.Add((a, b));
                    }
                }
            }
            var before = touching;
            touching = now;
            foreach (var (a, b) in now)
            {
                string message = before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(a, b, message);
                Send(b, a, message);
            }
            foreach (var (a, b) in before.Where(p => !now.Contains(p)))
            {
                Send(a, b, "OnTriggerExit2D");
                Send(b, a, "OnTriggerExit2D");
            }
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            if (to && to.gameObject.activeInHierarchy)
            {
                foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Engine.Call(b, message, other);
                }
            }
        }

        // Pushes a Dynamic body's solid boxes out of solid boxes that are not Dynamic, along the shallowest
        // axis, the deepest contact first; the velocity into them stops and friction (0.4) slows the other axis.
        static void Solve(Rigidbody2D rb, List<Collider2D> solids)
        {
            foreach (Collider2D a in solids.Where(c => c.attachedRigidbody == rb))
            {
                // Only colliders with no body, or with a body that is not Dynamic, push back here,
                // so two Dynamic bodies pass through each other; in Unity, solid Dynamic bodies
                // collide with each other.
                var others = solids.Where(c => c.attachedRigidbody == null || c.attachedRigidbody.bodyType != RigidbodyType2D.Dynamic)
                    .Select(c => (c, o: Overlap(a, c))).OrderByDescending(p => Math.Max(p.o.x, 0) * Math.Max(p.o.y, 0)).Select(p => p.c).ToList();
                foreach (Collider2D b in others)
                {
                    Vector2 o = Overlap(a, b);
                    if (o.x <= 0 || o.y <= 0)
                    {
                        continue;
                    }
                    Vector2 d = a.Box.c - b.Box.c;
                    Vector2 v = rb.velocity;
                    if (o.x < o.y)
                    {
                        float side = d.x < 0 ? -1 : 1;
                        rb.transform.position += new Vector3(side * o.x, 0);
                        if (v.x * side < 0)
                        {
                            rb.velocity = new Vector2(0, Rub(v.y, v.x));
                        }
                    }
                    else
                    {
                        float side = d.y < 0 ? -1 : 1;
                        rb.transform.position += new Vector3(0, side * o.y);
                        if (v.y * side < 0)
                        {
                            rb.velocity = new Vector2(Rub(v.x, v.y), 0);
                        }
                    }
                }
            }
        }

        static float Rub(float along, float into)
        {
            float f = 0.4f * Math.Abs(into);
            return Math.Abs(along) <= f ? 0 : along - Math.Sign(along) * f;
        }

        // Where the ray enters the box, 0 when it starts inside; -1 when it misses within the distance.
        static float Enter(Collider2D c, Vector2 origin, Vector2 direction, float distance)
        {
            var (cb, h) = c.Box;
            float near = 0;
            float far = distance;
            float[] o = { origin.x, origin.y };
            float[] d = { direction.x, direction.y };
            float[] lo = { cb.x - h.x, cb.y - h.y };
            float[] hi = { cb.x + h.x, cb.y + h.y };
            for (int i = 0; i < 2; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) =>
            Colliders().Select(c => (c, t: Enter(c, origin, direction, distance))).Where(h => h.t >= 0).OrderBy(h => h.t)
                .Select(h => new RaycastHit2D { collider = h.c }).ToArray();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            RaycastAll(origin, direction, distance).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = AllLayers) =>
            Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Distance(c, point) <= radius).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = AllLayers) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        static float Distance(Collider2D c, Vector2 p)
        {
            var (cb, h) = c.Box;
            float dx = Math.Max(Math.Abs(p.x - cb.x) - h.x, 0);
            float dy = Math.Max(Math.Abs(p.y - cb.y) - h.y, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
