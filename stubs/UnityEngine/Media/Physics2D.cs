// Stand-in for Unity's 2D physics types (engine not rebuilt): bodies and joints keep what is set, no solver runs; colliders know their shape, so point, ray and touch queries over boxes, circles and polygons are computed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = 3,
        FreezeAll = 7
    }

    public sealed class Rigidbody2D : Component
    {
        private bool m_Sleeping;

        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool simulated { get; set; } = true;
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        /// <summary>
        /// MovePosition and MoveRotation set the pose at once in this stub, unlike Unity, which
        /// moves the body during the next physics update.
        /// </summary>
        public void MovePosition(Vector2 position) { this.position = position; }

        public void MoveRotation(float angle) { rotation = angle; }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        /// <summary>
        /// Velocity changes at once in this stub, unlike Unity, where a ForceMode2D.Force push is
        /// gathered and only reaches velocity at the next physics step. Reading velocity right
        /// after the call therefore differs from Unity.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic || mass <= 0f) return;
            float scale = mode == ForceMode2D.Impulse ? 1f / mass : Time.fixedDeltaTime / mass;
            velocity += force * scale;
            m_Sleeping = false;
        }

        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic || mass <= 0f) return;
            angularVelocity += torque * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / mass * Mathf.Rad2Deg;
            m_Sleeping = false;
        }

        /// <summary>
        /// Only Sleep sets this flag. With no solver, a body never falls asleep on its own as it
        /// does in Unity.
        /// </summary>
        public void Sleep() { m_Sleeping = true; }
        public void WakeUp() { m_Sleeping = false; }
        public bool IsSleeping() { return m_Sleeping; }
        public bool IsAwake() { return !m_Sleeping; }
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness { get; set; }
        public float friction { get; set; } = 0.4f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public bool usedByEffector { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Vector2[] outline = WorldOutline();
                if (outline == null || outline.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Bounds b = new Bounds(new Vector3(outline[0].x, outline[0].y, transform.position.z), Vector3.zero);
                for (int i = 1; i < outline.Length; i++) b.Encapsulate(new Vector3(outline[i].x, outline[i].y, transform.position.z));
                return b;
            }
        }

        internal bool IsQueryable
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        // Corners of the shape in world space (circles as a fine polygon).
        internal virtual Vector2[] WorldOutline() { return null; }

        internal virtual bool ContainsLocal(Vector2 local) { return false; }

        public bool OverlapPoint(Vector2 point)
        {
            if (!IsQueryable) return false;
            // A shape scaled to nothing (a hidden part's zero scale) holds no point.
            Vector3 scale = transform.lossyScale;
            if (scale.x == 0f || scale.y == 0f) return false;
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return ContainsLocal(new Vector2(local.x, local.y));
        }

        // Entry distance along a world ray (direction normalized), or -1 when it misses.
        internal virtual float IntersectRay(Vector2 origin, Vector2 direction, float maxDistance)
        {
            if (OverlapPoint(origin)) return 0f;
            Vector2[] outline = WorldOutline();
            if (outline == null || outline.Length < 2) return -1f;
            float best = float.PositiveInfinity;
            for (int i = 0; i < outline.Length; i++)
            {
                Vector2 a = outline[i], b = outline[(i + 1) % outline.Length];
                float t;
                if (SegmentHit(origin, direction, a, b, out t) && t < best) best = t;
            }
            return best <= maxDistance ? best : -1f;
        }

        private static bool SegmentHit(Vector2 o, Vector2 d, Vector2 a, Vector2 b, out float t)
        {
            t = 0f;
            Vector2 e = b - a;
            float denom = d.x * e.y - d.y * e.x;
            if (Math.Abs(denom) < 1E-9f) return false;
            Vector2 ao = a - o;
            t = (ao.x * e.y - ao.y * e.x) / denom;
            float u = (ao.x * d.y - ao.y * d.x) / denom;
            return t >= 0f && u >= 0f && u <= 1f;
        }

        // Each outline of the shape in world space on its own (a polygon's paths apart).
        internal virtual IEnumerable<Vector2[]> WorldPaths() { yield return WorldOutline(); }

        // The shapes overlap (or touch) where an edge of one meets an edge of the other, or one holds a corner of the other.
        public bool IsTouching(Collider2D collider)
        {
            // The answer comes from the current shapes at call time, unlike Unity, which answers
            // from the contacts of the last physics update. A collider moved since that update can
            // give a different result here.
            if (collider == null || !IsQueryable || !collider.IsQueryable) return false;
            foreach (Vector2[] a in WorldPaths())
                foreach (Vector2[] b in collider.WorldPaths())
                {
                    if (a == null || b == null || a.Length == 0 || b.Length == 0) continue;
                    for (int i = 0; i < a.Length; i++)
                        for (int j = 0; j < b.Length; j++)
                            if (SegmentsMeet(a[i], a[(i + 1) % a.Length], b[j], b[(j + 1) % b.Length])) return true;
                    if (collider.OverlapPoint(a[0]) || OverlapPoint(b[0])) return true;
                }
            return false;
        }

        private static bool SegmentsMeet(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(b - a, c - a), d2 = Cross(b - a, d - a), d3 = Cross(d - c, a - c), d4 = Cross(d - c, b - c);
            if (d1 == 0f && d2 == 0f)
                return Math.Max(Math.Min(a.x, b.x), Math.Min(c.x, d.x)) <= Math.Min(Math.Max(a.x, b.x), Math.Max(c.x, d.x))
                    && Math.Max(Math.Min(a.y, b.y), Math.Min(c.y, d.y)) <= Math.Min(Math.Max(a.y, b.y), Math.Max(c.y, d.y));
            return d1 * d2 <= 0f && d3 * d4 <= 0f;
        }

        private static float Cross(Vector2 u, Vector2 v) { return u.x * v.y - u.y * v.x; }

        protected Vector2[] ToWorld(Vector2[] localPoints)
        {
            Vector2[] res = new Vector2[localPoints.Length];
            for (int i = 0; i < localPoints.Length; i++)
            {
                Vector3 w = transform.TransformPoint(new Vector3(localPoints[i].x, localPoints[i].y, 0f));
                res[i] = new Vector2(w.x, w.y);
            }
            return res;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        /// <summary>
        /// Only edgeRadius is stored in this stub: ContainsLocal and WorldOutline ignore it, unlike
        /// Unity, which grows the box by that radius and rounds its corners.
        /// </summary>
        public float edgeRadius { get; set; }
        public bool autoTiling { get; set; }

        internal override bool ContainsLocal(Vector2 local)
        {
            Vector2 d = local - offset;
            return Math.Abs(d.x) <= size.x * 0.5f && Math.Abs(d.y) <= size.y * 0.5f;
        }

        internal override Vector2[] WorldOutline()
        {
            Vector2 h = size * 0.5f;
            return ToWorld(new Vector2[]
            {
                offset + new Vector2(-h.x, -h.y), offset + new Vector2(h.x, -h.y),
                offset + new Vector2(h.x, h.y), offset + new Vector2(-h.x, h.y)
            });
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override bool ContainsLocal(Vector2 local)
        {
            // Unity keeps a circle round: its radius scales by the larger of the x and y scales.
            Vector3 s = transform.lossyScale;
            float scale = Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
            Vector3 p = transform.TransformPoint(new Vector3(local.x, local.y, 0f));
            float r = radius * scale;
            return (new Vector2(p.x, p.y) - new Vector2(c.x, c.y)).sqrMagnitude <= r * r;
        }

        internal override Vector2[] WorldOutline()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
            Vector2[] pts = new Vector2[64];
            for (int i = 0; i < pts.Length; i++)
            {
                double a = Math.PI * 2.0 * i / pts.Length;
                pts[i] = new Vector2(c.x + (float)Math.Cos(a) * r, c.y + (float)Math.Sin(a) * r);
            }
            return pts;
        }

        internal override float IntersectRay(Vector2 origin, Vector2 direction, float maxDistance)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            Vector3 c3 = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
            Vector2 m = origin - new Vector2(c3.x, c3.y);
            float c = Vector2.Dot(m, m) - r * r;
            if (c <= 0f) return 0f;
            float b = Vector2.Dot(m, direction);
            if (b > 0f) return -1f;
            float disc = b * b - c;
            if (disc < 0f) return -1f;
            float t = -b - (float)Math.Sqrt(disc);
            return t <= maxDistance ? t : -1f;
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        private List<Vector2[]> m_Paths = new List<Vector2[]> { new Vector2[0] };

        public Vector2[] points
        {
            get { return (Vector2[])m_Paths[0].Clone(); }
            set { m_Paths[0] = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public int pathCount
        {
            get { return m_Paths.Count; }
            set
            {
                while (m_Paths.Count < value) m_Paths.Add(new Vector2[0]);
                if (value >= 0 && m_Paths.Count > value) m_Paths.RemoveRange(value, m_Paths.Count - value);
            }
        }

        public Vector2[] GetPath(int index) { return (Vector2[])m_Paths[index].Clone(); }

        public void SetPath(int index, Vector2[] points)
        {
            if (index >= m_Paths.Count) pathCount = index + 1;
            m_Paths[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
        }

        internal override bool ContainsLocal(Vector2 local)
        {
            Vector2 p = local - offset;
            bool inside = false;
            foreach (Vector2[] path in m_Paths)
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    if ((path[i].y > p.y) != (path[j].y > p.y)
                        && p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
                        inside = !inside;
                }
            }
            return inside;
        }

        internal override IEnumerable<Vector2[]> WorldPaths()
        {
            foreach (Vector2[] path in m_Paths)
            {
                Vector2[] moved = new Vector2[path.Length];
                for (int i = 0; i < path.Length; i++) moved[i] = path[i] + offset;
                yield return ToWorld(moved);
            }
        }

        internal override Vector2[] WorldOutline()
        {
            List<Vector2> all = new List<Vector2>();
            foreach (Vector2[] path in m_Paths)
                foreach (Vector2 v in path) all.Add(v + offset);
            return ToWorld(all.ToArray());
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float separation { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
    }

    public class Collision2D
    {
        private Collider2D m_Collider;
        private Collider2D m_OtherCollider;
        private ContactPoint2D[] m_Contacts = new ContactPoint2D[0];

        public Collision2D() { }

        // Stand-in only: no solver makes collisions here, so a test builds the one it delivers.
        public Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            m_Collider = collider;
            m_OtherCollider = otherCollider;
        }

        public Collider2D collider { get { return m_Collider; } }
        public Collider2D otherCollider { get { return m_OtherCollider; } }
        public Rigidbody2D rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        public Rigidbody2D otherRigidbody { get { return m_OtherCollider != null ? m_OtherCollider.attachedRigidbody : null; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        /// <summary>
        /// The array is always empty in this stub, unlike Unity, which fills it with the
        /// collision's contact points.
        /// </summary>
        public ContactPoint2D[] contacts { get { return m_Contacts; } }
        public int contactCount { get { return m_Contacts.Length; } }
        public Vector2 relativeVelocity { get; set; }
        public bool enabled { get { return true; } }
    }

    public struct RaycastHit2D
    {
        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>
    /// Joints only keep their settings in this stub. Nothing pulls the bodies together or breaks
    /// the joint past breakForce or breakTorque, as Unity's solver does.
    /// </summary>
    public class Joint2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
        public Rigidbody2D connectedBody { get; set; }
        public bool enableCollision { get; set; }
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    public sealed class SpringJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance { get; set; } = true;
        public float distance { get; set; } = 1f;
        public float dampingRatio { get; set; }
        public float frequency { get; set; }
    }

    public class Physics2D
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        private static List<Collider2D> Candidates(int layerMask, float minDepth, float maxDepth)
        {
            List<Collider2D> res = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.IsQueryable) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float z = c.transform.position.z;
                if (z < minDepth || z > maxDepth) continue;
                res.Add(c);
            }
            return res;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Raycast(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth)
        {
            return Raycast(origin, direction, distance, layerMask, minDepth, float.PositiveInfinity);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            return RaycastAll(origin, direction, distance, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return RaycastAll(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            List<float> depths = new List<float>();
            bool pointQuery = direction.sqrMagnitude < 1E-12f;
            Vector2 dir = pointQuery ? Vector2.zero : direction.normalized;
            foreach (Collider2D c in Candidates(layerMask, minDepth, maxDepth))
            {
                float t;
                if (pointQuery) t = c.OverlapPoint(origin) ? 0f : -1f;
                else
                {
                    t = c.IntersectRay(origin, dir, distance < 0f ? float.PositiveInfinity : distance);
                    if (t == 0f && !queriesStartInColliders) t = -1f;
                }
                if (t < 0f) continue;
                RaycastHit2D hit = new RaycastHit2D();
                hit.collider = c;
                hit.point = origin + dir * t;
                hit.distance = t;
                hit.fraction = float.IsInfinity(distance) || distance <= 0f ? t : t / distance;
                // The normal is the reversed ray direction in this stub, unlike Unity, which gives
                // the collider's surface normal at the hit point.
                hit.normal = -dir;
                hit.centroid = hit.point;
                int at = 0;
                float z = c.transform.position.z;
                while (at < hits.Count && (hits[at].distance < t || (hits[at].distance == t && depths[at] <= z))) at++;
                hits.Insert(at, hit);
                depths.Insert(at, z);
            }
            return hits.ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            return Linecast(start, end, DefaultRaycastLayers);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Vector2 d = end - start;
            return Raycast(start, d, d.magnitude, layerMask);
        }

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            Collider2D[] all = OverlapPointAll(point, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point) { return OverlapPointAll(point, DefaultRaycastLayers); }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
        {
            List<Collider2D> res = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask, float.NegativeInfinity, float.PositiveInfinity))
                if (c.OverlapPoint(point)) res.Add(c);
            return res.ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, DefaultRaycastLayers); }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> res = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask, float.NegativeInfinity, float.PositiveInfinity))
                if (DistanceToShape(c, point) <= radius) res.Add(c);
            return res.ToArray();
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle) { return OverlapBox(point, size, angle, DefaultRaycastLayers); }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            Collider2D[] all = OverlapBoxAll(point, size, angle, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) { return OverlapBoxAll(point, size, angle, DefaultRaycastLayers); }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            // A collider counts only when a box corner lies inside it or one of its outline
            // corners lies inside the box. Two shapes that cross with no corner inside either are
            // missed, unlike Unity, which tests the full overlap.
            Quaternion rot = Quaternion.Euler(0f, 0f, angle);
            Quaternion inv = Quaternion.Inverse(rot);
            Vector2 h = size * 0.5f;
            Vector2[] box = new Vector2[4];
            box[0] = point + (Vector2)(rot * new Vector3(-h.x, -h.y, 0f));
            box[1] = point + (Vector2)(rot * new Vector3(h.x, -h.y, 0f));
            box[2] = point + (Vector2)(rot * new Vector3(h.x, h.y, 0f));
            box[3] = point + (Vector2)(rot * new Vector3(-h.x, h.y, 0f));
            List<Collider2D> res = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask, float.NegativeInfinity, float.PositiveInfinity))
            {
                bool hit = false;
                foreach (Vector2 corner in box) if (c.OverlapPoint(corner)) { hit = true; break; }
                if (!hit)
                {
                    Vector2[] outline = c.WorldOutline();
                    if (outline != null)
                        foreach (Vector2 v in outline)
                        {
                            Vector3 local = inv * (Vector3)(v - point);
                            if (Math.Abs(local.x) <= h.x && Math.Abs(local.y) <= h.y) { hit = true; break; }
                        }
                }
                if (hit) res.Add(c);
            }
            return res.ToArray();
        }

        private static float DistanceToShape(Collider2D c, Vector2 p)
        {
            if (c.OverlapPoint(p)) return 0f;
            Vector2[] outline = c.WorldOutline();
            if (outline == null || outline.Length == 0) return float.PositiveInfinity;
            float best = float.PositiveInfinity;
            for (int i = 0; i < outline.Length; i++)
            {
                Vector2 a = outline[i], b = outline[(i + 1) % outline.Length];
                Vector2 ab = b - a;
                float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
                float d = Vector2.Distance(p, a + ab * t);
                if (d < best) best = d;
            }
            return best;
        }
    }
}
