// Engine stand-in (UnityEngine): colliders, bodies and plain physics queries (no simulation), written from the game's calls; not the engine maker's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Answers raycasts and overlaps against the world boxes of scene colliders and keeps rigidbody
    /// values without simulating them; ForceMode has the same numbers as Unity's.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    /// <summary>
    /// Unity's CollisionFlags also has Sides and Above; this stub reports only Below.
    /// </summary>
    [Flags] public enum CollisionFlags { None = 0, Below = 4 }
    /// <summary>
    /// Unity also has Ignore, which this stub lacks.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal, Collide = 2 }

    /// <summary>A collider answers queries by its world bounds.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);
        /// <summary>The world box around the local shape.</summary>
        public Bounds bounds
        {
            get
            {
                var lb = LocalBounds;
                var b = new Bounds(transform.TransformPoint(lb.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    var e = lb.extents;
                    var corner = lb.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    b.Encapsulate(transform.TransformPoint(corner));
                }
                return b;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds => new Bounds(center, size);
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBounds => new Bounds(center, Vector3.one * radius * 2f);
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Bounds LocalBounds
        {
            get
            {
                var s = Vector3.one * radius * 2f;
                s[direction] = Mathf.Max(height, radius * 2f);
                return new Bounds(center, s);
            }
        }
    }
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
    }
    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBounds => new Bounds(center, Vector3.one * radius * 2f);
    }

    /// <summary>A capsule moved by the game; it stands on the top of what is under its feet.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; } = new Vector3(0f, 1f, 0f);
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float skinWidth { get; set; } = 0.08f;
        public bool detectCollisions { get; set; } = true;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        internal override Bounds LocalBounds => new Bounds(center, new Vector3(radius * 2f, height, radius * 2f));

        [NonSerialized] internal int movedFrame = -1;
        /// <summary>
        /// Unlike Unity's CharacterController, this Move never stops at walls or ceilings and has
        /// no slope or step limits; it only lifts the capsule onto the nearest non-trigger surface
        /// below when the motion does not go up.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            movedFrame = Time.frameCount;
            var start = transform.position;
            transform.position += motion;
            isGrounded = false;
            if (motion.y <= 0f)
            {
                float half = height / 2f;
                var origin = transform.TransformPoint(center);
                var hits = Physics.RaycastAll(origin, Vector3.down, half + skinWidth * 2f)
                                  .Where(h => !h.collider.isTrigger && !h.collider.transform.IsChildOf(transform))
                                  .OrderBy(h => h.distance).ToArray();
                if (hits.Length > 0)
                {
                    isGrounded = true;
                    if (hits[0].distance < half) transform.position += Vector3.up * (half - hits[0].distance);
                }
            }
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            return collisionFlags;
        }
    }

    /// <summary>Keeps its velocity; forces change it. Nothing integrates it into motion.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        static Vector3 Change(Vector3 f, float m, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: return f / m;
                case ForceMode.VelocityChange: return f;
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                default: return f * Time.fixedDeltaTime / m;
            }
        }
        /// <summary>
        /// The velocity changes at once here, while Unity applies added forces during the next
        /// physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) { velocity += Change(force, mass, mode); } }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) angularVelocity += Change(torque, mass, mode); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(transform.TransformDirection(torque), mode);
        /// <summary>Pushes away from the point, the force falling linearly to none at the radius (full force with radius 0); upwardsModifier lowers the point only for the direction.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            var d = position - (explosionPosition - Vector3.up * upwardsModifier);
            float dist = (position - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            var dir = d.magnitude > 0f ? d.normalized : Vector3.up;
            AddForce(dir * explosionForce * scale, mode);
        }
        public void SetDensity(float density)
        {
            var cols = GetComponentsInChildren<Collider>();
            // Each collider counts as its world box, so a sphere of radius 0.5 weighs as a unit
            // cube, whereas Unity uses the collider shapes.
            float volume = cols.Sum(c => { var s = c.bounds.size; return s.x * s.y * s.z; });
            mass = density * (volume > 0f ? volume : 1f);
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }
    public class FixedJoint : Joint { }
    [Serializable]
    public struct SoftJointLimit
    {
        public float contactDistance { get; set; }
    }
    public class CharacterJoint : Joint
    {
        public SoftJointLimit lowTwistLimit { get; set; }
        public SoftJointLimit highTwistLimit { get; set; }
        public SoftJointLimit swing1Limit { get; set; }
        public SoftJointLimit swing2Limit { get; set; }
        public float projectionDistance { get; set; } = 0.1f;
    }

    [Serializable]
    public struct ClothSkinningCoefficient
    {
        public float maxDistance;
    }
    public class Cloth : Component
    {
        public bool enabled { get; set; } = true;
        public ClothSkinningCoefficient[] coefficients { get; set; } = new ClothSkinningCoefficient[0];
    }

    public struct ContactPoint
    {
        internal Vector3 p;
        public Vector3 point => p;
    }

    /// <summary>What one side of a contact receives: the other object and where they touched.</summary>
    public class Collision
    {
        readonly ContactPoint[] points;
        internal Collision(Collider other, Vector3 point)
        {
            collider = other;
            points = new[] { new ContactPoint { p = point } };
        }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public ContactPoint[] contacts => (ContactPoint[])points.Clone();
        public ContactPoint GetContact(int index) => points[index];
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    /// <summary>Queries against the boxes of the live colliders in the scene.</summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static bool queriesHitTriggers { get; set; } = true;

        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            foreach (var g in Scene.objects.ToArray())
            {
                if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                foreach (var c in g.components.OfType<Collider>().ToArray())
                    if (c.enabled && !c.destroyed && (triggers || !c.isTrigger)) yield return c;
            }
        }

        /// <summary>
        /// Tests the ray against the collider's world box, not its shape, so a ray passing just
        /// outside a sphere but inside its box still hits, unlike Unity.
        /// </summary>
        internal static bool Hit(Collider c, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            var b = c.bounds;
            var dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            const float eps = 1e-5f;
            var min = b.min; var max = b.max;
            bool inside = origin.x > min.x + eps && origin.x < max.x - eps && origin.y > min.y + eps && origin.y < max.y - eps && origin.z > min.z + eps && origin.z < max.z - eps;
            if (inside) return false;
            float tmin = 0f, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] - eps || origin[i] > max[i] + eps) return false;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                float s = -1f;
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax + eps) return false;
            }
            if (tmin > maxDistance) return false;
            var n = Vector3.zero;
            if (axis >= 0) n[axis] = sign; else n = -dir;
            hit = new RaycastHit { point = origin + dir * tmin, normal = n, distance = tmin, collider = c };
            return true;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Colliders(layerMask, queryTriggerInteraction))
                if (Hit(c, origin, direction, maxDistance, out var h)) hits.Add(h);
            return hits.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
            => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

        /// <summary>
        /// Measures the distance to the collider's world box, not its shape, unlike Unity.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Colliders(layerMask, queryTriggerInteraction).Where(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
    }
}
