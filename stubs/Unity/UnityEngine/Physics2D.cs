// Stand-in for the Unity engine: 2D physics as the map needs it. A Rigidbody2D's velocity moves its body each fixed
// step; solid enabled colliders block it (axis by axis); triggers send OnTriggerEnter2D/Stay2D/Exit2D to both objects
// (Exit also when one is switched off).
// Axis-aligned boxes are enough.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Moves each active body by velocity times the step, x first and then y, skipping an axis
    /// whose move would newly overlap a solid collider of another body. It then gathers every
    /// overlapping pair in which either side is a trigger and compares it with the previous step's
    /// pairs to send Exit, Stay or Enter. Disabled drops a collider's pairs early.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Extents { get { return Vector2.zero; } }
        internal Rect WorldRect(Vector2 shift)
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y) + shift;
            Vector2 e = new Vector2(Extents.x * Mathf.Abs(s.x), Extents.y * Mathf.Abs(s.y));
            return new Rect(c.x - e.x, c.y - e.y, e.x * 2, e.y * 2);
        }
        public Bounds bounds { get { Rect r = WorldRect(Vector2.zero); return new Bounds(r.center, new Vector3(r.width, r.height, 0)); } }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Extents { get { return size / 2; } }
    }

    public class Collision2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        /// <summary>
        /// Stored only: nothing pulls the body down, unlike Unity, where the default scale of 1
        /// applies gravity.
        /// </summary>
        public float gravityScale { get; set; }
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> FTouching = new HashSet<(Collider2D, Collider2D)>();

        static bool Overlap(Rect a, Rect b) { return a.xMin < b.xMax && b.xMin < a.xMax && a.yMin < b.yMax && b.yMin < a.yMax; }

        internal static void Step()
        {
            Rigidbody2D[] bodies = Engine.Components<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToArray();
            if (bodies.Length == 0) { FTouching.Clear(); return; }
            Collider2D[] all = Engine.Components<Collider2D>().Where(c => c.isActiveAndEnabled).ToArray();
            Dictionary<Collider2D, Rigidbody2D> owner = all.ToDictionary(c => c, c => c.attachedRigidbody);
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D body in bodies)
            {
                Collider2D[] own = body.GetComponentsInChildren<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToArray();
                Vector2 v = body.velocity * dt;
                if (v == Vector2.zero) continue;
                Collider2D[] solid = all.Where(c => !c.isTrigger && owner[c] != body).ToArray();
                Vector3 p = body.transform.position;
                if (!Blocked(own, solid, new Vector2(v.x, 0))) p.x += v.x;
                body.transform.position = p;
                if (!Blocked(own, solid, new Vector2(0, v.y))) p.y += v.y;
                body.transform.position = p;
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in bodies)
            {
                foreach (Collider2D a in body.GetComponentsInChildren<Collider2D>().Where(c => c.isActiveAndEnabled))
                {
                    Rect ra = a.WorldRect(Vector2.zero);
                    foreach (Collider2D b in all)
                    {
                        if (owner[b] == body || !(a.isTrigger || b.isTrigger)) continue;
                        if (Overlap(ra, b.WorldRect(Vector2.zero))) now.Add((a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in FTouching.Where(p => !now.Contains(p)).ToArray()) Send(a, b, "OnTriggerExit2D");
            foreach ((Collider2D a, Collider2D b) in now) Send(a, b, FTouching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            FTouching.Clear();
            FTouching.UnionWith(now);
        }

        // A collider switched off loses its contacts at once (the other side hears it leave), so one switched off and on
        // again within a frame is entered anew.
        internal static void Disabled(Collider2D c)
        {
            foreach ((Collider2D a, Collider2D b) in FTouching.Where(p => p.Item1 == c || p.Item2 == c).ToArray())
            {
                FTouching.Remove((a, b));
                Send(a, b, "OnTriggerExit2D");
            }
        }

        static bool Blocked(Collider2D[] own, Collider2D[] solid, Vector2 shift)
        {
            foreach (Collider2D a in own)
            {
                Rect ra = a.WorldRect(shift), now = a.WorldRect(Vector2.zero);
                foreach (Collider2D b in solid)
                {
                    Rect rb = b.WorldRect(Vector2.zero);
                    if (Overlap(ra, rb) && !Overlap(now, rb)) return true;
                }
            }
            return false;
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            if (a && b) Engine.Message(a.gameObject, message, b);
            if (a && b) Engine.Message(b.gameObject, message, a);
        }
    }
}
