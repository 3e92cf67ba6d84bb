// Stand-in for Unity's UnityEngine 2D physics types: Collider2D, CircleCollider2D, BoxCollider2D, Rigidbody2D,
// Collision2D, ContactPoint2D, RaycastHit2D (written from the game's callers, not Unity's code).
// Data and geometry only; the world step lives in Physics2D.Simulate.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        // Centre in world space.
        internal Vector2 WorldCenter
        {
            get { Vector3 c = transform.position; return new Vector2(c.x, c.y); }
        }

        internal abstract bool Contains(Vector2 point);

        // Sweeps a circle of radius castRadius (0 for a ray) from origin along unit dir; the first touch with this collider.
        internal abstract bool Cast(Vector2 origin, Vector2 dir, float maxDistance, float castRadius, out float distance, out Vector2 normal);

        internal static float MaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        // Radius in world units (scaled by the larger of the object's x/y lossy scale).
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * MaxAbs(s.x, s.y); }
        }

        internal override bool Contains(Vector2 point)
        {
            Vector2 c = WorldCenter;
            float dx = point.x - c.x, dy = point.y - c.y, r = WorldRadius;
            return dx * dx + dy * dy <= r * r;
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, float maxDistance, float castRadius, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = new Vector2(0f, 0f);
            Vector2 c = WorldCenter;
            float r = WorldRadius + castRadius;
            float ox = origin.x - c.x, oy = origin.y - c.y;
            float cc = ox * ox + oy * oy - r * r;
            if (cc <= 0f)
            {
                normal = new Vector2(-dir.x, -dir.y);
                return true;
            }
            float b = ox * dir.x + oy * dir.y;
            float disc = b * b - cc;
            if (b > 0f || disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f || t > maxDistance) return false;
            distance = t;
            float hx = ox + dir.x * t, hy = oy + dir.y * t;
            float len = (float)Math.Sqrt(hx * hx + hy * hy);
            normal = len > 0f ? new Vector2(hx / len, hy / len) : new Vector2(-dir.x, -dir.y);
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override bool Contains(Vector2 point)
        {
            if (transform.lossyScale.x * transform.lossyScale.y * size.x * size.y == 0f) return false;   // zero size: never hit
            Vector3 l = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return Math.Abs(l.x) <= size.x * 0.5f && Math.Abs(l.y) <= size.y * 0.5f;
        }

        // Slab test in the box's local space; a swept circle widens the box by its radius (corners kept square).
        internal override bool Cast(Vector2 origin, Vector2 dir, float maxDistance, float castRadius, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = new Vector2(0f, 0f);
            float z = transform.position.z;
            Vector3 lo = transform.InverseTransformPoint(new Vector3(origin.x, origin.y, z));
            Vector3 l1 = transform.InverseTransformPoint(new Vector3(origin.x + dir.x, origin.y + dir.y, z));
            float dx = l1.x - lo.x, dy = l1.y - lo.y;
            Vector3 s = transform.lossyScale;
            if (s.x * s.y * size.x * size.y == 0f) return false;
            // Here the widened box keeps square corners, whereas the Minkowski sum of a box and a
            // circle has rounded corners. So near a corner this cast can report a hit up to
            // castRadius·(√2−1) sooner than that rounded shape would, or a hit where it would
            // miss.
            float hx = size.x * 0.5f + (s.x != 0f ? castRadius / Math.Abs(s.x) : 0f);
            float hy = size.y * 0.5f + (s.y != 0f ? castRadius / Math.Abs(s.y) : 0f);
            float px = lo.x, py = lo.y;
            if (Math.Abs(px) <= hx && Math.Abs(py) <= hy)
            {
                normal = new Vector2(-dir.x, -dir.y);
                return true;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            if (!Slab(px, dx, hx, ref tmin, ref tmax, ref axis, ref sign, 0)) return false;
            if (!Slab(py, dy, hy, ref tmin, ref tmax, ref axis, ref sign, 1)) return false;
            if (tmin < 0f || tmin > maxDistance || tmin > tmax) return false;
            distance = tmin;
            Vector3 ln = axis == 0 ? new Vector3(sign, 0f, 0f) : new Vector3(0f, sign, 0f);
            Vector3 wn = transform.rotation * ln;
            float len = (float)Math.Sqrt(wn.x * wn.x + wn.y * wn.y);
            normal = len > 0f ? new Vector2(wn.x / len, wn.y / len) : new Vector2(-dir.x, -dir.y);
            return true;
        }

        private static bool Slab(float p, float d, float h, ref float tmin, ref float tmax, ref int axis, ref float sign, int thisAxis)
        {
            if (Math.Abs(d) < 1e-9f) return Math.Abs(p) <= h;
            float t1 = (-h - p) / d, t2 = (h - p) / d;
            float enterSign = -1f;
            if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; enterSign = 1f; }
            if (t1 > tmin) { tmin = t1; axis = thisAxis; sign = enterSign; }
            if (t2 < tmax) tmax = t2;
            return tmin <= tmax;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float drag;
        public float gravityScale = 1f;

        internal Vector2 force;   // forces added since the last step (ForceMode2D.Force)

        public Vector2 position
        {
            get { Vector3 p = transform.position; return new Vector2(p.x, p.y); }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }

        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) velocity = velocity + f / (mass > 0f ? mass : 1f);
            else force = force + f;
        }

        // Moves the body at once (the step does not interpolate it).
        public void MovePosition(Vector2 p) { position = p; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }

        // True when it hit something.
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }
}
