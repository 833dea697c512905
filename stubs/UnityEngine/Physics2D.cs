// Stand-in for Unity's 2D physics: Rigidbody2D, ForceMode2D, Collider2D and its kinds, Collision2D, ContactPoint2D,
// RaycastHit2D and Physics2D. Plain: bodies integrate velocity and forces each fixed step, colliders answer overlap
// and ray queries, and overlapping colliders get trigger/collision messages like Unity, without collision response.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Drives a pared-down 2D physics world from the host's fixed step. Each step, it advances
    /// every active Rigidbody2D, then rebuilds world shapes for all enabled colliders and pairs
    /// them. It compares those pairs with the previous step's contact list to choose which enter,
    /// stay or exit messages to send. Queries build their shapes on demand, and a world reset
    /// clears ignored pairs, contacts and gravity.
    /// </summary>
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }          // degrees per second about z
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;

        Vector2 force;
        float torque;

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity = velocity + force * (1f / mass);
            else this.force = this.force + force;
        }

        public void AddTorque(float torque)
        {
            if (isKinematic) return;
            this.torque += torque;
        }

        // One fixed step: forces (applied at the step), world gravity, then position and rotation about z.
        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity = velocity + (force * (1f / mass) + Physics2D.gravity * gravityScale) * dt;
                angularVelocity += torque / mass * Mathf.Rad2Deg * dt;   // inertia taken as the mass
            }
            force = Vector2.zero;
            torque = 0f;
            if (velocity != Vector2.zero)
                transform.position = transform.position + (Vector3)(velocity * dt);
            if (angularVelocity != 0f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }

    public struct ContactPoint2D
    {
        internal ContactPoint2D(Vector2 point, Vector2 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector2 point { get; }
        public Vector2 normal { get; }      // points from the other collider towards the one receiving the message
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider, ContactPoint2D[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        public Collider2D collider { get; }                 // the other collider
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint2D[] contacts { get; }
    }

    public struct RaycastHit2D
    {
        Collider2D hitCollider;
        Vector2 hitPoint;

        internal RaycastHit2D(Collider2D collider, Vector2 point)
        {
            hitCollider = collider;
            hitPoint = point;
        }

        public Collider2D collider { get { return hitCollider; } }
        public Vector2 point { get { return hitPoint; } }

        // The body's transform when the collider belongs to one, else the collider's.
        public Transform transform
        {
            get
            {
                if (hitCollider == null) return null;
                Rigidbody2D body = Physics2D.BodyOf(hitCollider);
                return body != null ? body.transform : hitCollider.transform;
            }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.hitCollider != null;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Bounds bounds
        {
            get
            {
                Physics2D.Shape s = MakeShape();
                Vector2 c = (s.min + s.max) * 0.5f;
                Vector2 size = s.max - s.min;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(size.x, size.y, 0f));
            }
        }

        // The collider's world geometry now; null for a kind that has none.
        internal virtual Physics2D.Shape MakeShape()
        {
            return null;
        }

        // |lossy scale| in x and y.
        internal Vector2 WorldScale()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
        }

        // A rectangle in the transform's local space, kept as its world corners' bounds too.
        internal Physics2D.Shape RectShape(Vector2 lo, Vector2 hi)
        {
            Physics2D.Shape s = new Physics2D.Shape { collider = this, kind = Physics2D.Shape.Box, t = transform, lo = lo, hi = hi, z = transform.position.z };
            Vector2[] corners = {
                transform.TransformPoint(new Vector3(lo.x, lo.y, 0f)), transform.TransformPoint(new Vector3(hi.x, lo.y, 0f)),
                transform.TransformPoint(new Vector3(lo.x, hi.y, 0f)), transform.TransformPoint(new Vector3(hi.x, hi.y, 0f)) };
            Physics2D.SetBounds(s, corners);
            return s;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public Vector2 offset { get; set; }

        internal override Physics2D.Shape MakeShape()
        {
            Vector2 half = size * 0.5f;
            return RectShape(offset - half, offset + half);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        public Vector2 offset { get; set; }

        internal override Physics2D.Shape MakeShape()
        {
            Vector2 scale = WorldScale();
            Vector2 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
            float r = radius * Math.Max(scale.x, scale.y);
            return new Physics2D.Shape
            {
                collider = this, kind = Physics2D.Shape.Circle, c = c, r = r, z = transform.position.z,
                min = new Vector2(c.x - r, c.y - r), max = new Vector2(c.x + r, c.y + r)
            };
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override Physics2D.Shape MakeShape()
        {
            Vector2[] p = new Vector2[points.Length];
            for (int i = 0; i < p.Length; i++)
                p[i] = transform.TransformPoint(new Vector3(points[i].x, points[i].y, 0f));
            Physics2D.Shape s = new Physics2D.Shape { collider = this, kind = Physics2D.Shape.Edge, p = p, z = transform.position.z };
            Physics2D.SetBounds(s, p);
            return s;
        }
    }

    // Taken as the rectangle that bounds its points in local space.
    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override Physics2D.Shape MakeShape()
        {
            Vector2 lo = points[0], hi = points[0];
            foreach (Vector2 q in points)
            {
                lo = new Vector2(Math.Min(lo.x, q.x), Math.Min(lo.y, q.y));
                hi = new Vector2(Math.Max(hi.x, q.x), Math.Max(hi.y, q.y));
            }
            return RectShape(lo, hi);
        }
    }

    public class Physics2D
    {
        // Unity's default query mask: every layer but "Ignore Raycast" (2).
        const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// Gravity starts at zero here, and a world reset sets it back to zero, unlike Unity, whose
        /// default is (0, -9.81). Bodies therefore fall only after a caller sets gravity.
        /// </summary>
        public static Vector2 gravity { get; set; } = Vector2.zero;

        static readonly HashSet<Pair> ignored = new HashSet<Pair>();
        static List<Contact> contacts = new List<Contact>();

        // Runs when the stand-ins' assembly loads, so the step is hooked before the first frame.
#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void Register()
        {
            Host.PhysicsStep += Step;
            Host.WorldReset += Clear;
        }
#pragma warning restore CA2255

        static void Clear()
        {
            ignored.Clear();
            contacts = new List<Contact>();
            gravity = Vector2.zero;
        }

        // ---------- queries ----------

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            foreach (Shape s in Live(layerMask))
                if (ContainsPoint(s, point)) return s.collider;
            return null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return OverlapCircleAll(point, radius, DefaultRaycastLayers);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            Shape circle = new Shape { kind = Shape.Circle, c = point, r = radius, min = point - new Vector2(radius, radius), max = point + new Vector2(radius, radius) };
            List<Collider2D> found = new List<Collider2D>();
            foreach (Shape s in Live(layerMask))
            {
                Vector2 p, n;
                if (BoundsMeet(circle, s) && Overlap(circle, s, out p, out n)) found.Add(s.collider);
            }
            return found.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 end = origin + direction.normalized * distance;
            Collider2D best = null;
            float bestT = float.MaxValue;
            foreach (Shape s in Live(layerMask))
            {
                float t = RayFraction(s, origin, end);
                if (t >= 0f && t < bestT)
                {
                    bestT = t;
                    best = s.collider;
                }
            }
            if (best == null) return new RaycastHit2D();
            return new RaycastHit2D(best, origin + (end - origin) * bestT);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            IgnoreCollision(collider1, collider2, true);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            Pair key = new Pair(collider1, collider2);
            if (ignore) ignored.Add(key);
            else ignored.Remove(key);
        }

        // Enabled colliders on active objects, in the mask, lowest z first (as Unity sorts its query results).
        static List<Shape> Live(int layerMask)
        {
            List<Shape> shapes = new List<Shape>();
            foreach (Collider2D col in AllColliders())
                if ((layerMask & (1 << col.gameObject.layer)) != 0)
                {
                    Shape s = col.MakeShape();
                    if (s != null) shapes.Add(s);
                }
            return shapes.OrderBy(s => s.z).ToList();
        }

        static List<Collider2D> AllColliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider2D)))
            {
                Collider2D col = o as Collider2D;
                if (col != null && col.enabled && col.gameObject.activeInHierarchy) list.Add(col);
            }
            return list;
        }

        // The body the collider belongs to: on its object or the nearest parent.
        internal static Rigidbody2D BodyOf(Collider2D col)
        {
            for (Transform t = col.transform; t != null; t = t.parent)
            {
                Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                if (body != null) return body;
            }
            return null;
        }

        // ---------- the fixed step ----------

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody2D)))
            {
                Rigidbody2D body = o as Rigidbody2D;
                if (body != null && body.gameObject.activeInHierarchy) body.Step(dt);
            }

            List<Collider2D> cols = AllColliders();
            Shape[] shapes = new Shape[cols.Count];
            Rigidbody2D[] bodies = new Rigidbody2D[cols.Count];
            for (int i = 0; i < cols.Count; i++)
            {
                shapes[i] = cols[i].MakeShape();
                bodies[i] = BodyOf(cols[i]);
            }

            List<Contact> now = new List<Contact>();
            for (int i = 0; i < cols.Count; i++)
            {
                if (shapes[i] == null) continue;
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (shapes[j] == null) continue;
                    Rigidbody2D bi = bodies[i], bj = bodies[j];
                    if (bi == null && bj == null) continue;
                    if (bi != null && ReferenceEquals(bi, bj)) continue;
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    if (!trigger && !((bi != null && !bi.isKinematic) || (bj != null && !bj.isKinematic))) continue;
                    Pair key = new Pair(cols[i], cols[j]);
                    if (ignored.Contains(key)) continue;
                    Vector2 point, normal;
                    if (!BoundsMeet(shapes[i], shapes[j]) || !Overlap(shapes[i], shapes[j], out point, out normal)) continue;
                    now.Add(new Contact { key = key, a = cols[i], b = cols[j], trigger = trigger, point = point, normal = normal });
                }
            }

            Dictionary<Pair, Contact> before = new Dictionary<Pair, Contact>();
            foreach (Contact c in contacts) before[c.key] = c;
            HashSet<Pair> still = new HashSet<Pair>(now.Select(c => c.key));
            contacts = now;

            // Ended: no message when a collider was destroyed or the pair is now ignored.
            foreach (Contact c in before.Values)
            {
                if (still.Contains(c.key) || ignored.Contains(c.key)) continue;
                if (c.a == null || c.b == null) continue;
                if (c.trigger)
                {
                    Send(c.a, "OnTriggerExit2D", c.b);
                    Send(c.b, "OnTriggerExit2D", c.a);
                }
                else
                {
                    Send(c.a, "OnCollisionExit2D", new Collision2D(c.b, new ContactPoint2D[0]));
                    Send(c.b, "OnCollisionExit2D", new Collision2D(c.a, new ContactPoint2D[0]));
                }
            }

            foreach (Contact c in now)
            {
                if (ignored.Contains(c.key) || c.a == null || c.b == null) continue;
                Contact old;
                bool began = !before.TryGetValue(c.key, out old) || old.trigger != c.trigger;
                if (c.trigger)
                {
                    string message = began ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                    Send(c.a, message, c.b);
                    Send(c.b, message, c.a);
                }
                else if (began)
                {
                    // A collision that continues gets no OnCollisionStay2D here, unlike Unity,
                    // which sends it every step while the pair stays in contact. Only the step
                    // where the contact begins sends a message.
                    Send(c.a, "OnCollisionEnter2D", new Collision2D(c.b, new[] { new ContactPoint2D(c.point, c.normal) }));
                    Send(c.b, "OnCollisionEnter2D", new Collision2D(c.a, new[] { new ContactPoint2D(c.point, -c.normal) }));
                }
            }
        }

        // To the collider's object, and to its body's object when that is another one.
        static void Send(Collider2D self, string message, object arg)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            Rigidbody2D body = BodyOf(self);
            if (go != null && go.activeInHierarchy) go.SendToAll(message, arg);
            if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy) body.gameObject.SendToAll(message, arg);
        }

        // ---------- geometry ----------

        internal sealed class Shape
        {
            internal const int Circle = 0, Box = 1, Edge = 2;

            internal Collider2D collider;
            internal int kind;
            internal Vector2 c;                 // circle: world centre and radius
            internal float r;
            internal Transform t;               // box: rectangle lo..hi in t's local space
            internal Vector2 lo, hi;
            internal Vector2[] p;               // edge: world points
            internal Vector2 min, max;          // world bounds
            internal float z;
        }

        sealed class Contact
        {
            internal Pair key;
            internal Collider2D a, b;
            internal bool trigger;
            internal Vector2 point, normal;     // normal from b towards a
        }

        // An unordered pair of colliders, by reference.
        struct Pair : IEquatable<Pair>
        {
            readonly Collider2D a, b;

            internal Pair(Collider2D a, Collider2D b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }

            public override bool Equals(object o)
            {
                return o is Pair && Equals((Pair)o);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
            }
        }

        internal static void SetBounds(Shape s, Vector2[] points)
        {
            Vector2 lo = points.Length > 0 ? points[0] : (Vector2)s.collider.transform.position, hi = lo;
            foreach (Vector2 q in points)
            {
                lo = new Vector2(Math.Min(lo.x, q.x), Math.Min(lo.y, q.y));
                hi = new Vector2(Math.Max(hi.x, q.x), Math.Max(hi.y, q.y));
            }
            s.min = lo;
            s.max = hi;
        }

        static bool BoundsMeet(Shape a, Shape b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
        }

        static float Dot(Vector2 a, Vector2 b)
        {
            return a.x * b.x + a.y * b.y;
        }

        static Vector2 Unit(Vector2 v, Vector2 fallback)
        {
            float m = v.magnitude;
            return m > 1e-6f ? v * (1f / m) : fallback;
        }

        static Vector2 ToLocal(Shape box, Vector2 w)
        {
            return box.t.InverseTransformPoint(new Vector3(w.x, w.y, box.z));
        }

        static Vector2 ToWorld(Shape box, Vector2 l)
        {
            return box.t.TransformPoint(new Vector3(l.x, l.y, 0f));
        }

        static Vector2 BoxCentre(Shape box)
        {
            return ToWorld(box, (box.lo + box.hi) * 0.5f);
        }

        // The point of the box nearest to w (w itself when inside).
        static Vector2 BoxClosest(Shape box, Vector2 w, out bool inside)
        {
            Vector2 l = ToLocal(box, w);
            float x = Mathf.Clamp(l.x, box.lo.x, box.hi.x), y = Mathf.Clamp(l.y, box.lo.y, box.hi.y);
            inside = x == l.x && y == l.y;
            return inside ? w : ToWorld(box, new Vector2(x, y));
        }

        // The part t0..t1 (fractions of wa..wb) of a segment inside the box.
        static bool ClipToBox(Shape box, Vector2 wa, Vector2 wb, out float t0, out float t1)
        {
            Vector2 a = ToLocal(box, wa), d = ToLocal(box, wb) - a;
            t0 = 0f;
            t1 = 1f;
            return Clip(-d.x, a.x - box.lo.x, ref t0, ref t1) && Clip(d.x, box.hi.x - a.x, ref t0, ref t1)
                && Clip(-d.y, a.y - box.lo.y, ref t0, ref t1) && Clip(d.y, box.hi.y - a.y, ref t0, ref t1);
        }

        static bool Clip(float p, float q, ref float t0, ref float t1)
        {
            if (p == 0f) return q >= 0f;
            float r = q / p;
            if (p < 0f)
            {
                if (r > t1) return false;
                if (r > t0) t0 = r;
            }
            else
            {
                if (r < t0) return false;
                if (r < t1) t1 = r;
            }
            return true;
        }

        static Vector2 SegmentClosest(Vector2 a, Vector2 b, Vector2 p)
        {
            Vector2 d = b - a;
            float len2 = Dot(d, d);
            float t = len2 > 0f ? Mathf.Clamp(Dot(p - a, d) / len2, 0f, 1f) : 0f;
            return a + d * t;
        }

        static bool ContainsPoint(Shape s, Vector2 p)
        {
            if (s.kind == Shape.Circle) return (p - s.c).magnitude <= s.r;
            if (s.kind == Shape.Box)
            {
                bool inside;
                BoxClosest(s, p, out inside);
                return inside;
            }
            return false;   // an edge has no area
        }

        // Whether two shapes overlap; the contact point and the normal pointing from b towards a.
        static bool Overlap(Shape a, Shape b, out Vector2 point, out Vector2 normal)
        {
            point = normal = Vector2.zero;
            if (b.kind < a.kind)
            {
                bool hit = Overlap(b, a, out point, out normal);
                normal = -normal;
                return hit;
            }
            if (a.kind == Shape.Circle && b.kind == Shape.Circle)
            {
                Vector2 d = a.c - b.c;
                if (d.magnitude > a.r + b.r) return false;
                normal = Unit(d, new Vector2(0f, 1f));
                point = b.c + normal * b.r;
                return true;
            }
            if (a.kind == Shape.Circle && b.kind == Shape.Box)
            {
                bool inside;
                Vector2 q = BoxClosest(b, a.c, out inside);
                if (inside)
                {
                    normal = Unit(a.c - BoxCentre(b), new Vector2(0f, 1f));
                    point = a.c;
                    return true;
                }
                if ((a.c - q).magnitude > a.r) return false;
                normal = Unit(a.c - q, new Vector2(0f, 1f));
                point = q;
                return true;
            }
            if (a.kind == Shape.Circle && b.kind == Shape.Edge)
            {
                float best = float.MaxValue;
                for (int i = 0; i + 1 < b.p.Length; i++)
                {
                    Vector2 q = SegmentClosest(b.p[i], b.p[i + 1], a.c);
                    float d = (a.c - q).magnitude;
                    if (d <= a.r && d < best)
                    {
                        best = d;
                        point = q;
                        Vector2 seg = b.p[i + 1] - b.p[i];
                        normal = Unit(a.c - q, Unit(new Vector2(-seg.y, seg.x), new Vector2(0f, 1f)));
                    }
                }
                return best != float.MaxValue;
            }
            if (a.kind == Shape.Box && b.kind == Shape.Box)
            {
                // Two boxes are compared only by their world axis-aligned bounds. Rotated boxes
                // therefore meet wherever those bounds overlap, unlike Unity, which tests the
                // rotated shapes themselves.
                float px = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x);
                float py = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
                if (px < 0f || py < 0f) return false;
                point = new Vector2(Math.Max(a.min.x, b.min.x) + px * 0.5f, Math.Max(a.min.y, b.min.y) + py * 0.5f);
                Vector2 d = (a.min + a.max) * 0.5f - (b.min + b.max) * 0.5f;
                normal = px < py ? new Vector2(d.x < 0f ? -1f : 1f, 0f) : new Vector2(0f, d.y < 0f ? -1f : 1f);
                return true;
            }
            if (a.kind == Shape.Box && b.kind == Shape.Edge)
            {
                for (int i = 0; i + 1 < b.p.Length; i++)
                {
                    float t0, t1;
                    if (!ClipToBox(a, b.p[i], b.p[i + 1], out t0, out t1)) continue;
                    Vector2 seg = b.p[i + 1] - b.p[i];
                    point = b.p[i] + seg * ((t0 + t1) * 0.5f);
                    normal = Unit(new Vector2(-seg.y, seg.x), new Vector2(0f, 1f));
                    if (Dot(normal, BoxCentre(a) - point) < 0f) normal = -normal;
                    return true;
                }
                return false;
            }
            return false;   // edges do not meet edges
        }

        // The fraction along origin..end where the segment first meets the shape (0 when it starts inside), or -1.
        static float RayFraction(Shape s, Vector2 origin, Vector2 end)
        {
            Vector2 d = end - origin;
            if (s.kind == Shape.Circle)
            {
                Vector2 f = origin - s.c;
                if (f.magnitude <= s.r) return 0f;
                float a = Dot(d, d), b = 2f * Dot(f, d), c = Dot(f, f) - s.r * s.r;
                float disc = b * b - 4f * a * c;
                if (a == 0f || disc < 0f) return -1f;
                float t = (-b - (float)Math.Sqrt(disc)) / (2f * a);
                return t >= 0f && t <= 1f ? t : -1f;
            }
            if (s.kind == Shape.Box)
            {
                float t0, t1;
                return ClipToBox(s, origin, end, out t0, out t1) ? t0 : -1f;
            }
            float best = -1f;
            for (int i = 0; i + 1 < s.p.Length; i++)
            {
                Vector2 e = s.p[i + 1] - s.p[i];
                float den = d.x * e.y - d.y * e.x;
                if (den == 0f) continue;
                Vector2 w = s.p[i] - origin;
                float t = (w.x * e.y - w.y * e.x) / den;
                float u = (w.x * d.y - w.y * d.x) / den;
                if (t >= 0f && t <= 1f && u >= 0f && u <= 1f && (best < 0f || t < best)) best = t;
            }
            return best;
        }
    }
}
