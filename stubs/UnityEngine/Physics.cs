// Stand-in for Unity's physics: rigid bodies that move by their velocity and gravity and are stopped by box colliders, with the collision messages; ray casts onto the boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        /// <summary>The nearest enabled collider of an active object on the masked layers that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.bounds.IntersectRay(ray, out float d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>The friction of every contact: the speed along the surface a contact takes away is this share of the speed into it.</summary>
        const float Friction = 0.6f;

        /// <summary>Moves the rigid bodies one step (called by the frame loop). A body with a collider moves
        /// axis by axis and stops at the colliders in its way (others' bodies stand still meanwhile); a contact
        /// takes the speed into the collider and, by friction, some along it. The body's behaviours then get
        /// OnCollisionEnter for a collider it touches anew (with the speed it hit at), OnCollisionStay for one
        /// it still touches, OnCollisionExit for one it left.</summary>
        internal static void Step(float dt)
        {
            var bodies = Object.FindObjectsOfType<Rigidbody>();
            var colliders = bodies.Length > 0 ? Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray() : new Collider[0];
            foreach (var rb in bodies)
            {
                rb.velocity += gravity * dt;
                var own = rb.GetComponent<Collider>();
                var contacts = new Dictionary<Collider, Vector3>();
                for (int axis = 0; axis < 3; axis++)
                {
                    Vector3 position = rb.transform.position;
                    position[axis] += rb.velocity[axis] * dt;
                    rb.transform.position = position;
                    if (own == null || rb.velocity[axis] == 0) continue;
                    foreach (var c in colliders.Where(c => c.gameObject != rb.gameObject && Overlap(own.bounds, c.bounds)))
                    {
                        position = rb.transform.position;
                        position[axis] -= rb.velocity[axis] > 0 ? own.bounds.max[axis] - c.bounds.min[axis] : own.bounds.min[axis] - c.bounds.max[axis];
                        rb.transform.position = position;
                        contacts[c] = rb.velocity;
                        Vector3 velocity = rb.velocity;
                        float into = Mathf.Abs(velocity[axis]);
                        velocity[axis] = 0;
                        for (int along = 0; along < 3; along++)
                            if (along != axis) velocity[along] = Mathf.MoveTowards(velocity[along], 0, Friction * into);
                        rb.velocity = velocity;
                    }
                }
                foreach (var left in rb.contacts.Where(c => !contacts.ContainsKey(c)).ToArray())
                    Send(rb, "OnCollisionExit", new Collision { collider = left });
                foreach (var contact in contacts)
                    Send(rb, rb.contacts.Contains(contact.Key) ? "OnCollisionStay" : "OnCollisionEnter", new Collision { collider = contact.Key, relativeVelocity = contact.Value });
                rb.contacts = contacts.Keys.ToList();
            }
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                rb.velocity += Physics2D.gravity * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
        }

        /// <summary>Boxes that share more than a face.</summary>
        static bool Overlap(Bounds a, Bounds b)
        {
            const float E = 1e-4f;
            return a.min.x < b.max.x - E && a.max.x > b.min.x + E && a.min.y < b.max.y - E && a.max.y > b.min.y + E && a.min.z < b.max.z - E && a.max.z > b.min.z + E;
        }

        /// <summary>A collision message to the body's behaviours, with the collision to those that take it.</summary>
        static void Send(Rigidbody rb, string message, Collision collision)
        {
            foreach (var mb in rb.GetComponents<MonoBehaviour>())
                if (!Messages.Send(mb, message, collision)) Messages.Send(mb, message, null);
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    /// <summary>A box around the object (center and size in local space).</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public class Rigidbody : Component
    {
        /// <summary>The colliders touched in the last step.</summary>
        internal List<Collider> contacts = new List<Collider>();
        public Vector3 velocity { get; set; }
        public Vector3 centerOfMass { get; set; }
        public bool IsSleeping() => velocity.sqrMagnitude < 0.005f * 0.005f;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode switch
        {
            ForceMode.Force or ForceMode.Acceleration => force * Time.deltaTime,   // a mass of 1
            _ => force,
        };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public Vector2 centerOfMass { get; set; }
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += mode == ForceMode2D.Force ? force * Time.deltaTime : force;   // a mass of 1
    }
}
