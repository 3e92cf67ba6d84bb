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
        public const int AllLayers = -1;
        public const int IgnoreRaycastLayer = 4;

        public static bool autoSimulation { get; set; } = true;
        // Zero by default in the stand-in (Unity's is (0,-9.81)): the table is seen from above and no game file sets
        // gravity or gravityScale, so the pieces must not fall.
        public static Vector2 gravity { get; set; } = new Vector2(0f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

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
                    if (col.isTrigger && !queriesHitTriggers) continue;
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
                    hits.Add(new RaycastHit2D { collider = c, point = origin, centroid = origin, normal = new Vector2(0f, 0f) });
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
                    collider = c, point = p, normal = n, centroid = centroid, distance = d,
                    fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : d / distance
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

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return First(Cast(origin, 0f, direction, distance, DefaultRaycastLayers));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return First(Cast(origin, 0f, direction, distance, layerMask));
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Cast(origin, 0f, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            return Cast(origin, 0f, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, 0f, direction, distance, layerMask);
        }

        // ---- CircleCast ----

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction)
        {
            return First(Cast(origin, radius, direction, float.PositiveInfinity, DefaultRaycastLayers));
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            return First(Cast(origin, radius, direction, distance, DefaultRaycastLayers));
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return First(Cast(origin, radius, direction, distance, layerMask));
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction)
        {
            return Cast(origin, radius, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            return Cast(origin, radius, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, radius, direction, distance, layerMask);
        }

        // ---- Overlap ----

        public static Collider2D OverlapPoint(Vector2 point)
        {
            return OverlapPoint(point, DefaultRaycastLayers);
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            List<Collider2D> l = CollidersAt(point, layerMask);
            return l.Count > 0 ? l[0] : null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return CollidersAt(point, DefaultRaycastLayers).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius)
        {
            List<Collider2D> l = OverlapList(point, radius, DefaultRaycastLayers);
            return l.Count > 0 ? l[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return OverlapList(point, radius, DefaultRaycastLayers).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return OverlapList(point, radius, layerMask).ToArray();
        }

        private static RaycastHit2D First(RaycastHit2D[] hits)
        {
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        internal static void Reset()
        {
            autoSimulation = true;
            gravity = new Vector2(0f, 0f);
            queriesHitTriggers = true;
            touching.Clear();
            overlapping.Clear();
        }
    }
}
