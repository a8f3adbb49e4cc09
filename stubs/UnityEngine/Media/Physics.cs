// Stand-in for Unity's 3D physics types (engine not rebuilt): bodies keep what is set, no solver runs; box and sphere colliders know their shape, so ray and sphere queries over them are computed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public class Rigidbody : Component
    {
        private bool m_Sleeping;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool freezeRotation { get; set; }
        /// <summary>
        /// Nothing here reads constraints or freezeRotation: AddForce and AddTorque change every
        /// axis. In Unity, the solver keeps frozen axes from moving.
        /// </summary>
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// The transform is set immediately. In Unity, MovePosition and MoveRotation take effect
        /// during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic || mass <= 0f) return;
            // Velocity changes as soon as the force is added. In Unity, added forces are applied
            // during the next physics step, so velocity reads unchanged until then.
            velocity += force * Scale(mode);
            m_Sleeping = false;
        }

        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force); }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }

        // The push points away from the (lowered) explosion centre and fades linearly to zero at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 centre = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            Vector3 d = position - centre;
            float dist = d.magnitude;
            float scale = 1f;
            if (explosionRadius > 0f)
            {
                if (dist > explosionRadius) return;
                scale = 1f - dist / explosionRadius;
            }
            Vector3 dir = dist > 0f ? d / dist : Vector3.up;
            AddForce(dir * (explosionForce * scale), mode);
        }

        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic || mass <= 0f) return;
            angularVelocity += torque * Scale(mode);
            m_Sleeping = false;
        }

        private float Scale(ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: return 1f / mass;
                case ForceMode.VelocityChange: return 1f;
                case ForceMode.Acceleration: return Time.fixedDeltaTime;
                default: return Time.fixedDeltaTime / mass;
            }
        }

        /// <summary>
        /// A body sleeps only when Sleep is called and wakes only through WakeUp or an added force
        /// or torque. Unity also puts bodies to sleep and wakes them automatically.
        /// </summary>
        public void Sleep() { m_Sleeping = true; }
        public void WakeUp() { m_Sleeping = false; }
        public bool IsSleeping() { return m_Sleeping; }
    }

    public class PhysicMaterial : Object
    {
        public float bounciness { get; set; }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
    }

    public class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        /// <summary>
        /// This is a separate property that is never linked to sharedMaterial. In Unity, reading
        /// material returns an instanced copy of sharedMaterial.
        /// </summary>
        public PhysicMaterial material { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool IsQueryable { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }

        /// <summary>
        /// The base collider has zero-size bounds and is never hit by a ray, and ClosestPoint
        /// returns its transform position. Only the box and sphere overrides give a real shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // Entry distance along a world ray (direction normalized), or -1 when it misses.
        internal virtual float IntersectRay(Vector3 origin, Vector3 direction) { return -1f; }

        internal virtual Vector3 ClosestPointInside(Vector3 position) { return transform.position; }

        public Vector3 ClosestPoint(Vector3 position) { return ClosestPointInside(position); }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!IsQueryable) return false;
            float t = IntersectRay(ray.origin, ray.direction);
            if (t < 0f || t > maxDistance) return false;
            hitInfo = RaycastHit.Make(this, ray, t);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 h = size * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    b.Encapsulate(transform.TransformPoint(corner));
                }
                return b;
            }
        }

        internal override float IntersectRay(Vector3 origin, Vector3 direction)
        {
            // A box drawn with no width or height (scaled to zero) is met by no ray.
            Vector3 drawn = Vector3.Scale(transform.lossyScale, size);
            if (drawn.x == 0f || drawn.y == 0f) return -1f;
            // The map to local space is affine, so the ray parameter carries over unchanged.
            Vector3 lo = transform.InverseTransformPoint(origin);
            Vector3 ld = transform.InverseTransformPoint(origin + direction) - lo;
            Bounds local = new Bounds(center, size);
            Vector3 min = local.min, max = local.max;
            // Starting tmin at 0 means a ray whose origin is inside the box hits it at distance 0.
            // Unity's raycasts do not detect a collider whose interior contains the ray origin.
            float tmin = 0f, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ld[i]) < 1E-12f)
                {
                    if (lo[i] < min[i] || lo[i] > max[i]) return -1f;
                    continue;
                }
                float t1 = (min[i] - lo[i]) / ld[i], t2 = (max[i] - lo[i]) / ld[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1f;
            }
            return tmin;
        }

        internal override Vector3 ClosestPointInside(Vector3 position)
        {
            Vector3 l = transform.InverseTransformPoint(position);
            Bounds local = new Bounds(center, size);
            return transform.TransformPoint(local.ClosestPoint(l));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get
            {
                float r = WorldRadius;
                return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
            }
        }

        internal override float IntersectRay(Vector3 origin, Vector3 direction)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius;
            Vector3 m = origin - c;
            float cc = Vector3.Dot(m, m) - r * r;
            // An origin inside or on the sphere counts as a hit at distance 0 here. Unity does not
            // report colliders that contain the ray origin.
            if (cc <= 0f) return 0f;
            float b = Vector3.Dot(m, direction);
            if (b > 0f) return -1f;
            float disc = b * b - cc;
            if (disc < 0f) return -1f;
            return -b - (float)Math.Sqrt(disc);
        }

        internal override Vector3 ClosestPointInside(Vector3 position)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 d = position - c;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? position : c + d.normalized * r;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float separation { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        private Collider m_Collider;
        /// <summary>
        /// Contacts are always empty here, since no solver fills them. Unity reports the contact
        /// points of the collision.
        /// </summary>
        private ContactPoint[] m_Contacts = new ContactPoint[0];

        public Collision() { }

        // Stand-in only: no solver makes collisions here, so a test builds the one it delivers.
        public Collision(Collider collider) { m_Collider = collider; }

        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
        public int contactCount { get { return m_Contacts.Length; } }
        public Vector3 relativeVelocity { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        internal static RaycastHit Make(Collider c, Ray ray, float t)
        {
            RaycastHit hit = new RaycastHit();
            hit.collider = c;
            hit.distance = t;
            hit.point = ray.GetPoint(t);
            // The normal is the reversed ray direction, not the surface normal at the hit point
            // that Unity reports.
            hit.normal = -ray.direction;
            return hit;
        }
    }

    public class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static bool queriesHitTriggers { get; set; } = true;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        private static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction q)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.IsQueryable) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) continue;
                yield return c;
            }
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                float t = c.IntersectRay(ray.origin, ray.direction);
                if (t < 0f || t > maxDistance) continue;
                hits.Add(RaycastHit.Make(c, ray, t));
            }
            // Hits are sorted nearest first. Unity gives no guaranteed order for RaycastAll
            // results.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> res = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
                if ((c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) res.Add(c);
            return res.ToArray();
        }
    }
}
