// Stand-in for the engine's picking (UnityEngine): 3D and 2D colliders, Physics.Raycast along the
// camera ray and Physics2D point queries against enabled colliders of active objects, nearest
// first; rigid bodies only keep their state (no simulation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal virtual bool HoldsXY(Vector3 world) { return false; }

        /// <summary>The sprite's local box, when the object shows one.</summary>
        internal Bounds? SpriteBox()
        {
            var sr = GetComponent<SpriteRenderer>();
            return sr != null && sr.sprite != null ? sr.sprite.bounds : (Bounds?)null;
        }
    }

    /// <summary>Fits the object's sprite unless a size is set.</summary>
    public class BoxCollider : Collider
    {
        Vector3? _size, _center;
        public Vector3 size { get { return _size ?? (SpriteBox()?.size ?? Vector3.one); } set { _size = value; } }
        public Vector3 center { get { return _center ?? (SpriteBox()?.center ?? Vector3.zero); } set { _center = value; } }
        public override Bounds bounds { get { return Renderer.WorldBox(transform, new Bounds(center, size)); } }
        internal override bool HoldsXY(Vector3 world)
        {
            var p = transform.InverseTransformPoint(new Vector3(world.x, world.y, transform.position.z));
            var c = center; var s = size;
            return Math.Abs(p.x - c.x) <= s.x / 2f + 1e-5f && Math.Abs(p.y - c.y) <= s.y / 2f + 1e-5f;
        }
    }

    public class SphereCollider : Collider
    {
        float? _radius;
        public Vector3 center = Vector3.zero;
        public float radius
        {
            get { if (_radius.HasValue) return _radius.Value; var b = SpriteBox(); return b.HasValue ? Math.Max(b.Value.extents.x, b.Value.extents.y) : 0.5f; }
            set { _radius = value; }
        }
        float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(2 * r, 2 * r, 2 * r)); } }
        internal override bool HoldsXY(Vector3 world)
        {
            var c = transform.TransformPoint(center);
            return Vector2.Distance(new Vector2(c.x, c.y), new Vector2(world.x, world.y)) <= WorldRadius;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        internal static IEnumerable<T> Active<T>() where T : Component
        {
            return Engine.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed);
        }

        /// <summary>Nearest first: smaller z, then the higher sorting order, then the later object.</summary>
        internal static IEnumerable<T> Order<T>(IEnumerable<T> found) where T : Component
        {
            return found.Select((c, i) => new { c, i }).OrderBy(x => x.c.transform.position.z)
                .ThenByDescending(x => { var r = x.c.GetComponent<Renderer>(); return r == null ? int.MinValue : r.sortingOrder; })
                .ThenByDescending(x => x.i).Select(x => x.c);
        }

        /// <summary>
        /// The ray's direction is ignored. A collider counts as hit when its shape holds the
        /// origin's x and y and its z lies between 0 and maxDistance ahead of the origin's z.
        /// Distance is that z difference and point is the origin moved to the collider's z. Unity
        /// casts along ray.direction against the full 3D shape and accepts a layer mask, which this
        /// stub lacks.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity)
        {
            var hits = Active<Collider>().Where(c => c.enabled && c.HoldsXY(ray.origin))
                .Where(c => { float d = c.transform.position.z - ray.origin.z; return d >= 0 && d <= maxDistance; });
            return Order(hits).Select(c => new RaycastHit { collider = c, distance = c.transform.position.z - ray.origin.z, point = new Vector3(ray.origin.x, ray.origin.y, c.transform.position.z) }).ToArray();
        }
        /// <summary>
        /// Unlike Unity, which does not sort RaycastAll results, hit here is the first entry of the
        /// ordered list: the collider with the smallest z, ties broken by the higher sorting order.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            var all = RaycastAll(ray, maxDistance);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity); }
        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h); }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public Vector2 offset = Vector2.zero;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public virtual bool OverlapPoint(Vector2 point) { return false; }
        internal Bounds? SpriteBox()
        {
            var sr = GetComponent<SpriteRenderer>();
            return sr != null && sr.sprite != null ? sr.sprite.bounds : (Bounds?)null;
        }
        // 2D physics works in the x-y plane: the shape is the transform projected onto it, so a turn
        // about x or y narrows the shape (edge-on it holds no point).
        internal Vector3 Local(Vector2 point)
        {
            Vector3 o = transform.position, ex = transform.TransformPoint(Vector3.right) - o, ey = transform.TransformPoint(Vector3.up) - o;
            float det = ex.x * ey.y - ex.y * ey.x, dx = point.x - o.x, dy = point.y - o.y;
            if (Math.Abs(det) < 1e-9f) return new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0);
            return new Vector3((dx * ey.y - dy * ey.x) / det, (ex.x * dy - ex.y * dx) / det, 0);
        }
    }

    /// <summary>Fits the object's sprite unless a size is set.</summary>
    public class BoxCollider2D : Collider2D
    {
        Vector2? _size;
        public Vector2 size { get { return _size ?? (Vector2)(SpriteBox()?.size ?? Vector3.one); } set { _size = value; } }
        Vector2 Center { get { return offset + (Vector2)(SpriteBox()?.center ?? Vector3.zero); } }
        public override Bounds bounds { get { var s = size; return Renderer.WorldBox(transform, new Bounds(Center, new Vector3(s.x, s.y, 0))); } }
        public override bool OverlapPoint(Vector2 point)
        {
            var p = Local(point); var c = Center; var s = size;
            return Math.Abs(p.x - c.x) <= s.x / 2f + 1e-5f && Math.Abs(p.y - c.y) <= s.y / 2f + 1e-5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        float? _radius;
        public float radius
        {
            get { if (_radius.HasValue) return _radius.Value; var b = SpriteBox(); return b.HasValue ? Math.Max(b.Value.extents.x, b.Value.extents.y) : 0.5f; }
            set { _radius = value; }
        }
        float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(offset), new Vector3(2 * r, 2 * r, 0)); } }
        public override bool OverlapPoint(Vector2 point)
        {
            var c = transform.TransformPoint(offset);
            return Vector2.Distance(new Vector2(c.x, c.y), point) <= WorldRadius;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Physics.Order(Physics.Active<Collider2D>().Where(c => c.enabled && c.OverlapPoint(point))).ToArray();
        }
        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPointAll(point).FirstOrDefault(); }
        /// <summary>With no direction this is a point query: the nearest collider holding the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            var c = OverlapPoint(origin);
            return new RaycastHit2D { collider = c, point = origin };
        }
    }
}
