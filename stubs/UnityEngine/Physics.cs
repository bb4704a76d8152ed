// A plain stand-in for the Unity engine's physics, not the engine: axis-aligned boxes (rotation is
// ignored), a character controller that moves and is pushed out of solid colliders, triggers,
// raycasts and a rigidbody that holds velocities.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every collider in Physics.colliders from when it is added until it is destroyed.
    /// CharacterController.Move and Physics.Step read that shared list to push a mover out of solid
    /// boxes and to compare this call's trigger and collision overlaps with the last. Raycast tests
    /// the same boxes by slab intersection.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        /// <summary>Half the box's size along each axis.</summary>
        internal virtual Vector3 extents { get { return Vector3.zero; } }

        internal Vector3 min { get { return transform.position + center - extents; } }

        internal Vector3 max { get { return transform.position + center + extents; } }

        internal bool live { get { return this && enabled && gameObject.activeInHierarchy; } }

        internal override void OnAdded() { Physics.colliders.Add(this); }

        internal override void OnDestroyed() { Physics.colliders.Remove(this); }

        /// <summary>How deep the two boxes overlap along each axis; all above zero means they overlap.</summary>
        internal Vector3 Overlap(Collider other)
        {
            Vector3 a0 = min, a1 = max, b0 = other.min, b1 = other.max;
            return new Vector3(Math.Min(a1.x, b1.x) - Math.Max(a0.x, b0.x), Math.Min(a1.y, b1.y) - Math.Max(a0.y, b0.y), Math.Min(a1.z, b1.z) - Math.Max(a0.z, b0.z));
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 o = Overlap(other);
            return o.x > 0f && o.y > 0f && o.z > 0f;
        }

        internal bool Contains(Vector3 point)
        {
            Vector3 a = min, b = max;
            return point.x > a.x && point.x < b.x && point.y > a.y && point.y < b.y && point.z > a.z && point.z < b.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 extents { get { return size * 0.5f; } }
    }

    /// <summary>A box 2r x height x 2r.</summary>
    public class CapsuleCollider : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;

        internal override Vector3 extents { get { return new Vector3(radius, height * 0.5f, radius); } }
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint[] contacts { get; internal set; }
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        [NonSerialized] List<Collider> m_Triggers = new List<Collider>();
        [NonSerialized] List<Collider> m_Touching = new List<Collider>();

        public bool isGrounded { get; private set; }

        public Vector3 velocity { get; private set; }

        internal override Vector3 extents { get { return new Vector3(radius, height * 0.5f, radius); } }

        /// <summary>
        /// Moves, then is pushed out of each solid collider it overlaps along the shallowest axis;
        /// then sends the trigger and collision messages.
        /// </summary>
        public void Move(Vector3 motion)
        {
            // Move returns nothing in this stub, unlike Unity, whose Move returns CollisionFlags
            // telling which sides were touched.
            Vector3 start = transform.position;
            transform.position = start + motion;
            isGrounded = false;
            List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
            foreach (Collider other in Physics.colliders.ToList())
            {
                if (!other.live || other.isTrigger || other.gameObject == gameObject || !Overlaps(other))
                    continue;
                Vector3 depth = Overlap(other);
                Vector3 mine = min + extents, theirs = other.min + other.extents;
                int axis = depth.x <= depth.y && depth.x <= depth.z ? 0 : depth.y <= depth.z ? 1 : 2;
                Vector3 normal = Vector3.zero;
                normal[axis] = mine[axis] >= theirs[axis] ? 1f : -1f;
                transform.position += normal * depth[axis];
                if (axis == 1 && normal.y > 0f)
                    isGrounded = true;
                Vector3 point = Vector3.Max(other.min, Vector3.Min(other.max, mine));
                point[axis] = normal[axis] > 0f ? other.max[axis] : other.min[axis];
                hits.Add(new ControllerColliderHit { gameObject = other.gameObject, collider = other, normal = normal, point = point });
            }
            velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            foreach (ControllerColliderHit hit in hits)
                Engine.SendToObject(gameObject, "OnControllerColliderHit", hit);
            Triggers();
            if (GetComponent<Rigidbody>())
                Collisions(hits);
        }

        /// <summary>Sends enter and exit as the boxes start and stop overlapping, moved or placed.</summary>
        internal void Triggers()
        {
            List<Collider> now = Physics.colliders.Where(c => c.live && c.isTrigger && c.gameObject != gameObject && Overlaps(c)).ToList();
            foreach (Collider trigger in now.Except(m_Triggers).ToList())
            {
                Engine.SendToObject(trigger.gameObject, "OnTriggerEnter", this);
                Engine.SendToObject(gameObject, "OnTriggerEnter", trigger);
            }
            foreach (Collider trigger in m_Triggers.Except(now).Where(c => c).ToList())
            {
                Engine.SendToObject(trigger.gameObject, "OnTriggerExit", this);
                Engine.SendToObject(gameObject, "OnTriggerExit", trigger);
            }
            m_Triggers = now;
        }

        void Collisions(List<ControllerColliderHit> hits)
        {
            foreach (ControllerColliderHit hit in hits)
            {
                Collision collision = new Collision { collider = hit.collider, contacts = new[] { new ContactPoint { point = hit.point, normal = hit.normal } } };
                Engine.SendToObject(gameObject, m_Touching.Contains(hit.collider) ? "OnCollisionStay" : "OnCollisionEnter", collision);
            }
            List<Collider> now = hits.Select(h => h.collider).ToList();
            foreach (Collider gone in m_Touching.Except(now).Where(c => c).ToList())
                Engine.SendToObject(gameObject, "OnCollisionExit", new Collision { collider = gone, contacts = new ContactPoint[0] });
            m_Touching = now;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;

        /// <summary>Torque about the body's own axes; as an acceleration it adds rotation x torque x deltaTime.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // Mass and inertia are ignored here, and Impulse acts like VelocityChange, unlike
            // Unity, where Force and Impulse torques are scaled by the body's inertia.
            Vector3 change = transform.rotation * torque;
            if (mode == ForceMode.Acceleration || mode == ForceMode.Force)
                change *= Time.deltaTime;
            angularVelocity = Vector3.ClampMagnitude(angularVelocity + change, maxAngularVelocity);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly List<Collider> colliders = new List<Collider>();

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>The physics step before Update: a mover placed into or out of a trigger hears of it too.</summary>
        internal static void Step()
        {
            foreach (CharacterController mover in colliders.OfType<CharacterController>().Where(c => c.live).ToList())
                mover.Triggers();
        }

        internal static void Reset()
        {
            colliders.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit hit, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>
        /// The nearest enabled solid collider on the ray within the distance, leaving out one that
        /// holds the ray's origin and layers outside the mask.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in colliders)
            {
                // Triggers are never hit in this stub, unlike Unity, whose raycasts hit triggers
                // by default.
                if (!c.live || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(ray.origin))
                    continue;
                if (Enter(ray, c.min, c.max, out float distance, out Vector3 normal) && distance <= maxDistance && distance < best)
                {
                    best = distance;
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = c };
                }
            }
            return best < float.MaxValue;
        }

        /// <summary>Where the ray enters the box, by the slab method.</summary>
        static bool Enter(Ray ray, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
        {
            float near = 0f, far = float.MaxValue;
            normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis], d = ray.direction[axis];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < min[axis] || o > max[axis])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t0 = (min[axis] - o) / d, t1 = (max[axis] - o) / d;
                float sign = -1f;
                if (t0 > t1)
                {
                    (t0, t1) = (t1, t0);
                    sign = 1f;
                }
                if (t0 > near)
                {
                    near = t0;
                    normal = Vector3.zero;
                    normal[axis] = sign;
                }
                far = Math.Min(far, t1);
                if (near > far)
                {
                    distance = 0f;
                    return false;
                }
            }
            distance = near;
            return true;
        }
    }
}
