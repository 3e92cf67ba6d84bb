// Stand-in for Unity's UnityEngine.Physics2D (written from the game's callers, not Unity's code).
// Queries: a ZERO direction is a point query (the taps: ScreenToWorldPoint then Vector3.forward), returning the
// enabled colliders of active objects that contain the point, topmost first (smaller z first, then the newest
// object). A real direction casts a ray (or a circle for CircleCast*) and returns hits nearest first.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;   // every layer but "Ignore Raycast" (2)

        public static bool autoSimulation { get; set; } = true;
        // Zero by default in the stand-in (Unity's is (0,-9.81)): the table is seen from above and no game file sets
        // gravity or gravityScale, so the pieces must not fall.
        public static Vector2 gravity { get; set; } = new Vector2(0f, 0f);

        // ---- the world step ----
        // Simulate(step), called by Engine.Frame when autoSimulation is on, or by the game's own Simulation when off:
        //  1. every body of an active object, in creation order, gets
        //     v += (gravity * gravityScale + force / mass) * step, then v *= 1 / (1 + drag * step); the forces added
        //     since the last step are used up;
        //  2. the bodies move in sub-steps small enough that none goes more than half its smallest collider size
        //     (circle radius, box half side) per sub-step; after each sub-step every pair of colliders with a body on
        //     at least one side is checked in a fixed order: circle-circle, circle-box and box-box (boxes may be
        //     rotated about z). Solid pairs with a body are pushed apart (inverse-mass weighted) and, when
        //     closing faster than BounceThreshold, bounce with DefaultBounciness; no friction, contacts give no spin.
        //     Colliders without a body do not move from contacts;
        //  3. bodies slower than RestSpeed stop;
        //  4. messages, after the step: OnCollisionEnter2D for solid pairs that began touching, then
        //     OnTriggerEnter2D / OnTriggerStay2D (every step while overlapping, the first one included) /
        //     OnTriggerExit2D (not for a destroyed collider) for trigger pairs, to both sides with the other side's collider (or a Collision2D whose
        //     collider is the other one). A message goes to
        //     the collider's object, and to its body's object too when that is another one.
        // Everything runs in creation order with no randomness, so the same start and kicks give the same end.
        internal const float DefaultBounciness = 0.8f;
        internal const float RestSpeed = 0.01f;
        internal const float BounceThreshold = 0.1f;   // a slower approach does not bounce (resting contact)
        private const float TouchSlop = 0.005f;        // a gap this small still counts as touching
        private const int MaxSubSteps = 256;

        private sealed class Body
        {
            internal Rigidbody2D rb;
            internal float invMass, size = float.PositiveInfinity;
            internal readonly List<Shape> shapes = new List<Shape>();
        }

        private sealed class Shape
        {
            internal Collider2D col;
            internal Body body;
            internal bool circle;
            internal float cx, cy, r;          // centre; circle radius; bounding radius for a box
            internal float hx, hy, ax, ay;     // box half sides and its x axis (unit); y axis is (-ay, ax)

            internal void Refresh()
            {
                Transform t = col.transform;
                Vector3 s = t.lossyScale;
                Vector3 c = t.position;
                cx = c.x; cy = c.y;
                CircleCollider2D cc = col as CircleCollider2D;
                if (cc != null) { circle = true; r = cc.radius * Collider2D.MaxAbs(s.x, s.y); return; }
                BoxCollider2D b = (BoxCollider2D)col;
                hx = Math.Abs(b.size.x * s.x) * 0.5f; hy = Math.Abs(b.size.y * s.y) * 0.5f;
                Vector3 x = t.rotation * new Vector3(1f, 0f, 0f);
                float len = (float)Math.Sqrt(x.x * x.x + x.y * x.y);
                if (len > 1e-6f) { ax = x.x / len; ay = x.y / len; } else { ax = 1f; ay = 0f; }
                r = (float)Math.Sqrt(hx * hx + hy * hy);
            }

            internal float Size { get { return circle ? r : Math.Min(hx, hy); } }
        }

        private sealed class Pair
        {
            internal Shape a, b;
            internal Pair(Shape a, Shape b) { this.a = a; this.b = b; }
            internal bool Same(Pair o)
            {
                return (ReferenceEquals(a.col, o.a.col) && ReferenceEquals(b.col, o.b.col))
                    || (ReferenceEquals(a.col, o.b.col) && ReferenceEquals(b.col, o.a.col));
            }
        }

        private sealed class Hit
        {
            internal Pair pair;
            internal float px, py;   // point
        }

        private static readonly List<Pair> touching = new List<Pair>();     // solid pairs touching after the last step
        private static readonly List<Pair> overlapping = new List<Pair>();  // trigger pairs overlapping after the last step

        private static bool Has(List<Pair> list, Pair p)
        {
            foreach (Pair q in list) if (q.Same(p)) return true;
            return false;
        }

        public static bool Simulate(float step)
        {
            if (!(step > 0f)) return false;
            List<Body> bodies = new List<Body>();
            List<Shape> moving = new List<Shape>(), still = new List<Shape>();
            Gather(bodies, moving, still);

            foreach (Body b in bodies)
            {
                Rigidbody2D rb = b.rb;
                Vector2 v = rb.velocity;
                float gx = gravity.x * rb.gravityScale + rb.force.x * b.invMass;
                float gy = gravity.y * rb.gravityScale + rb.force.y * b.invMass;
                float damp = 1f / (1f + Math.Max(rb.drag, 0f) * step);
                rb.velocity = new Vector2((v.x + gx * step) * damp, (v.y + gy * step) * damp);
                rb.force = new Vector2(0f, 0f);
            }

            List<Pair> nowTouching = new List<Pair>(), nowOverlapping = new List<Pair>();
            List<Hit> hits = new List<Hit>();
            float remaining = step;
            for (int i = 0; i < MaxSubSteps && remaining > 0f; i++)
            {
                float rate = 0f;   // sub-steps per second needed
                foreach (Body b in bodies)
                {
                    if (b.size <= 1e-4f || float.IsInfinity(b.size)) continue;
                    float speed = b.rb.velocity.magnitude;
                    rate = Math.Max(rate, speed / (0.5f * b.size));
                }
                int n = (int)Math.Ceiling(remaining * rate - 1e-3f);
                float h = remaining;
                if (n > 1 && i < MaxSubSteps - 1) { h = remaining / n; remaining -= h; }
                else remaining = 0f;

                foreach (Body b in bodies)
                {
                    Rigidbody2D rb = b.rb;
                    Vector2 v = rb.velocity;
                    if (v.x == 0f && v.y == 0f) continue;
                    Vector2 p = rb.position;
                    rb.position = new Vector2(p.x + v.x * h, p.y + v.y * h);
                    foreach (Shape s in b.shapes) s.Refresh();
                }

                for (int a = 0; a < moving.Count; a++)
                {
                    for (int c = a + 1; c < moving.Count; c++)
                        if (!ReferenceEquals(moving[a].body, moving[c].body)) Check(moving[a], moving[c], nowTouching, nowOverlapping, hits);
                    foreach (Shape s in still) Check(moving[a], s, nowTouching, nowOverlapping, hits);
                }
            }

            foreach (Body b in bodies)
            {
                Vector2 v = b.rb.velocity;
                if (v.x * v.x + v.y * v.y < RestSpeed * RestSpeed) b.rb.velocity = new Vector2(0f, 0f);
            }

            List<Pair> lastOverlapping = new List<Pair>(overlapping);
            touching.Clear(); touching.AddRange(nowTouching);
            overlapping.Clear(); overlapping.AddRange(nowOverlapping);

            foreach (Hit e in hits)
            {
                Send(e.pair.a, "OnCollisionEnter2D", Collision(e, e.pair.b));
                Send(e.pair.b, "OnCollisionEnter2D", Collision(e, e.pair.a));
            }
            foreach (Pair p in nowOverlapping)
                if (!Has(lastOverlapping, p)) { Send(p.a, "OnTriggerEnter2D", p.b.col); Send(p.b, "OnTriggerEnter2D", p.a.col); }
            foreach (Pair p in nowOverlapping)
            {
                Send(p.a, "OnTriggerStay2D", p.b.col);
                Send(p.b, "OnTriggerStay2D", p.a.col);
            }
            foreach (Pair p in lastOverlapping)   // none for a destroyed collider: its components can no longer be read
                if (!Has(nowOverlapping, p) && !p.a.col.destroyed && !p.b.col.destroyed) { Send(p.a, "OnTriggerExit2D", p.b.col); Send(p.b, "OnTriggerExit2D", p.a.col); }
            return true;
        }

        // Bodies and colliders taking part, in creation order: enabled colliders of active objects; `moving` holds
        // the colliders with a body, `still` the others.
        private static void Gather(List<Body> bodies, List<Shape> moving, List<Shape> still)
        {
            foreach (GameObject g in Runtime.objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    Rigidbody2D rb = c as Rigidbody2D;
                    if (rb == null || rb.destroyed) continue;
                    Body b = new Body { rb = rb };
                    b.invMass = 1f / Math.Max(rb.mass, 1e-4f);
                    bodies.Add(b);
                }
            }
            foreach (GameObject g in Runtime.objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    Collider2D col = c as Collider2D;
                    if (col == null || col.destroyed || !col.enabledValue) continue;
                    if (!(col is CircleCollider2D) && !(col is BoxCollider2D)) continue;
                    Rigidbody2D rb = col.attachedRigidbody;
                    Body body = null;
                    if (rb != null)
                        foreach (Body b in bodies) if (ReferenceEquals(b.rb, rb)) { body = b; break; }
                    Shape s = new Shape { col = col, body = body };
                    s.Refresh();
                    if (body != null)
                    {
                        body.shapes.Add(s);
                        body.size = Math.Min(body.size, s.Size);
                        moving.Add(s);
                    }
                    else still.Add(s);
                }
            }
        }

        private static void Check(Shape a, Shape b, List<Pair> nowTouching, List<Pair> nowOverlapping, List<Hit> hits)
        {
            bool trigger = a.col.isTrigger || b.col.isTrigger;
            bool aDyn = a.body != null, bDyn = b.body != null;
            if (!trigger && !aDyn && !bDyn) return;
            float dx = b.cx - a.cx, dy = b.cy - a.cy, reach = a.r + b.r + TouchSlop;
            if (dx * dx + dy * dy > reach * reach) return;
            float nx, ny, depth, px, py;
            if (a.circle && b.circle) CircleCircle(a, b, out nx, out ny, out depth, out px, out py);
            else if (a.circle) { CircleBox(a, b, out nx, out ny, out depth, out px, out py); nx = -nx; ny = -ny; }
            else if (b.circle) CircleBox(b, a, out nx, out ny, out depth, out px, out py);
            else BoxBox(a, b, out nx, out ny, out depth, out px, out py);

            if (trigger)
            {
                if (depth <= 0f) return;
                Pair tp = new Pair(a, b);
                if (!Has(nowOverlapping, tp)) nowOverlapping.Add(tp);
                return;
            }
            if (depth < -TouchSlop) return;
            Pair p = new Pair(a, b);
            if (!Has(nowTouching, p))
            {
                nowTouching.Add(p);
                if (!Has(touching, p))
                    hits.Add(new Hit { pair = p, px = px, py = py });
            }

            float ia = aDyn ? a.body.invMass : 0f, ib = bDyn ? b.body.invMass : 0f, sum = ia + ib;
            if (depth > 0f)
            {
                float k = depth / sum;
                Shift(a.body, -nx * k * ia, -ny * k * ia);
                Shift(b.body, nx * k * ib, ny * k * ib);
            }
            Vector2 v1 = Velocity(a), v2 = Velocity(b);
            float vn = (v2.x - v1.x) * nx + (v2.y - v1.y) * ny;
            if (vn >= 0f) return;
            float e = vn < -BounceThreshold ? DefaultBounciness : 0f;
            float j = -(1f + e) * vn / sum;
            if (aDyn) a.body.rb.velocity = new Vector2(v1.x - nx * j * ia, v1.y - ny * j * ia);
            if (bDyn) b.body.rb.velocity = new Vector2(v2.x + nx * j * ib, v2.y + ny * j * ib);
        }

        private static Vector2 Velocity(Shape s)
        {
            return s.body != null ? s.body.rb.velocity : new Vector2(0f, 0f);
        }

        private static void Shift(Body b, float x, float y)
        {
            if (b == null || (x == 0f && y == 0f)) return;
            Vector2 p = b.rb.position;
            b.rb.position = new Vector2(p.x + x, p.y + y);
            foreach (Shape s in b.shapes) { s.cx += x; s.cy += y; }
        }

        // Normal from a toward b; depth > 0 when they overlap (negative: the gap); point on the contact.
        private static void CircleCircle(Shape a, Shape b, out float nx, out float ny, out float depth, out float px, out float py)
        {
            float dx = b.cx - a.cx, dy = b.cy - a.cy, d = (float)Math.Sqrt(dx * dx + dy * dy);
            if (d > 1e-6f) { nx = dx / d; ny = dy / d; } else { nx = 1f; ny = 0f; }
            depth = a.r + b.r - d;
            px = a.cx + nx * (a.r - depth * 0.5f);
            py = a.cy + ny * (a.r - depth * 0.5f);
        }

        // Circle c against box b; the normal points from the box toward the circle; the point is on the box.
        private static void CircleBox(Shape c, Shape b, out float nx, out float ny, out float depth, out float px, out float py)
        {
            float dx = c.cx - b.cx, dy = c.cy - b.cy;
            float lx = dx * b.ax + dy * b.ay, ly = -dx * b.ay + dy * b.ax;   // circle centre in the box's frame
            float qx = Math.Max(-b.hx, Math.Min(b.hx, lx)), qy = Math.Max(-b.hy, Math.Min(b.hy, ly));
            float mx, my;   // normal in the box's frame
            if (qx == lx && qy == ly)
            {
                // centre inside: out through the nearest side
                float ex = b.hx - Math.Abs(lx), ey = b.hy - Math.Abs(ly);
                if (ex <= ey) { mx = lx >= 0f ? 1f : -1f; my = 0f; qx = mx * b.hx; depth = c.r + ex; }
                else { mx = 0f; my = ly >= 0f ? 1f : -1f; qy = my * b.hy; depth = c.r + ey; }
            }
            else
            {
                float gx = lx - qx, gy = ly - qy, d = (float)Math.Sqrt(gx * gx + gy * gy);
                mx = gx / d; my = gy / d;
                depth = c.r - d;
            }
            nx = mx * b.ax - my * b.ay; ny = mx * b.ay + my * b.ax;
            px = b.cx + qx * b.ax - qy * b.ay; py = b.cy + qx * b.ay + qy * b.ax;
        }

        // Two boxes (separating axes); the normal is the axis of least overlap, from a toward b.
        private static void BoxBox(Shape a, Shape b, out float nx, out float ny, out float depth, out float px, out float py)
        {
            float dx = b.cx - a.cx, dy = b.cy - a.cy;
            float[] axes = { a.ax, a.ay, -a.ay, a.ax, b.ax, b.ay, -b.ay, b.ax };
            depth = float.PositiveInfinity; nx = 1f; ny = 0f;
            for (int i = 0; i < 8; i += 2)
            {
                float ux = axes[i], uy = axes[i + 1];
                float ra = a.hx * Math.Abs(a.ax * ux + a.ay * uy) + a.hy * Math.Abs(-a.ay * ux + a.ax * uy);
                float rb = b.hx * Math.Abs(b.ax * ux + b.ay * uy) + b.hy * Math.Abs(-b.ay * ux + b.ax * uy);
                float dist = dx * ux + dy * uy;
                float o = ra + rb - Math.Abs(dist);
                if (o < depth) { depth = o; float sg = dist >= 0f ? 1f : -1f; nx = ux * sg; ny = uy * sg; }
            }
            px = (a.cx + b.cx) * 0.5f; py = (a.cy + b.cy) * 0.5f;
        }

        private static Collision2D Collision(Hit e, Shape other)
        {
            ContactPoint2D cp = new ContactPoint2D { point = new Vector2(e.px, e.py) };
            return new Collision2D { collider = other.col, contacts = new[] { cp } };
        }

        private static void Send(Shape to, string message, object arg)
        {
            GameObject g = to.col.gameObject;
            Runtime.SendMessageToAll(g, message, arg);
            if (to.body != null && !ReferenceEquals(to.body.rb.gameObject, g)) Runtime.SendMessageToAll(to.body.rb.gameObject, message, arg);
        }

        // ---- colliders ----

        internal static List<Collider2D> AllColliders(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject g in Runtime.objects)
            {
                if (g.destroyed || ((1 << (g.layer & 31)) & layerMask) == 0 || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    Collider2D col = c as Collider2D;
                    if (col == null || col.destroyed || !col.enabledValue) continue;
                    list.Add(col);
                }
            }
            return list;
        }

        // The colliders containing the point, topmost first.
        internal static List<Collider2D> CollidersAt(Vector2 point, int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in AllColliders(layerMask))
                if (c.Contains(point)) list.Add(c);
            list.Sort((a, b) =>
            {
                int z = a.transform.position.z.CompareTo(b.transform.position.z);
                return z != 0 ? z : b.gameObject.order.CompareTo(a.gameObject.order);
            });
            return list;
        }

        private static RaycastHit2D[] Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (len < 1e-6f)
            {
                List<Collider2D> cols = radius > 0f ? OverlapList(origin, radius, layerMask) : CollidersAt(origin, layerMask);
                foreach (Collider2D c in cols)
                    hits.Add(new RaycastHit2D { collider = c, point = origin, normal = new Vector2(0f, 0f) });
                return hits.ToArray();
            }
            Vector2 dir = new Vector2(direction.x / len, direction.y / len);
            foreach (Collider2D c in AllColliders(layerMask))
            {
                float d;
                Vector2 n;
                if (!c.Cast(origin, dir, distance, radius, out d, out n)) continue;
                Vector2 centroid = new Vector2(origin.x + dir.x * d, origin.y + dir.y * d);
                Vector2 p = new Vector2(centroid.x - n.x * radius, centroid.y - n.y * radius);
                hits.Add(new RaycastHit2D
                {
                    collider = c, point = p, normal = n, distance = d
                });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        private static List<Collider2D> OverlapList(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in AllColliders(layerMask))
            {
                float d;
                Vector2 n;
                if (c.Cast(point, new Vector2(1f, 0f), 0f, radius, out d, out n)) list.Add(c);
            }
            return list;
        }

        // ---- Raycast ----

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return First(Cast(origin, 0f, direction, float.PositiveInfinity, DefaultRaycastLayers));
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Cast(origin, 0f, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        // ---- CircleCast ----

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, radius, direction, distance, layerMask);
        }

        // ---- Overlap ----

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return OverlapList(point, radius, DefaultRaycastLayers).ToArray();
        }

        private static RaycastHit2D First(RaycastHit2D[] hits)
        {
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        internal static void Reset()
        {
            autoSimulation = true;
            gravity = new Vector2(0f, 0f);
            touching.Clear();
            overlapping.Clear();
        }
    }
}
