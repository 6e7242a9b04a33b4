// Stand-in for Unity's plain physics: Rigidbody, colliders and collision messages (engine not available here).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only three modes are defined here, while Unity's ForceMode also has VelocityChange, which
    /// adds the force to the velocity directly and ignores mass.
    /// </summary>
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }

    /// <summary>
    /// Plain physics run once a frame: bodies move by their velocity, colliders are axis-aligned boxes,
    /// and overlaps that begin or end send trigger and collision messages.
    /// </summary>
    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            float dt = Time.deltaTime;
            var colliders = new List<Collider>();
            foreach (GameObject go in Host.Objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    // A non-kinematic body only drifts by its own velocity and drag: this stub
                    // adds no gravity, while in Unity a Rigidbody with useGravity (on by default)
                    // also falls each physics step.
                    if (c is Rigidbody rb && !rb.isKinematic) rb.Move(dt);
                    else if (c is Collider col && col.enabled && !col.destroyed) colliders.Add(col);
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            Bounds[] box = colliders.Select(c => c.bounds).ToArray();
            Rigidbody[] body = colliders.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Overlapping boxes are only recorded so that messages can be sent; nothing
                    // pushes them apart. Unity's solver resolves contacts between non-trigger
                    // colliders, so solid bodies there do not pass through each other.
                    if (body[i] != body[j] && box[i].Intersects(box[j])) now.Add((colliders[i], colliders[j]));
                }
            }
            // Only Enter and Exit messages are sent. Unity also sends OnTriggerStay and
            // OnCollisionStay on every physics step while a pair keeps touching.
            foreach ((Collider, Collider) p in now) if (!contacts.Contains(p)) Notify(p.Item1, p.Item2, "Enter");
            foreach ((Collider, Collider) p in contacts) if (!now.Contains(p)) Notify(p.Item1, p.Item2, "Exit");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        private static void Notify(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Tell(a, "OnTrigger" + phase, b);
                Tell(b, "OnTrigger" + phase, a);
                return;
            }
            Tell(a, "OnCollision" + phase, new Collision(b, Velocity(a) - Velocity(b)));
            Tell(b, "OnCollision" + phase, new Collision(a, Velocity(b) - Velocity(a)));
        }

        private static Vector3 Velocity(Collider c)
        {
            Rigidbody rb = c.attachedRigidbody;
            return rb != null ? rb.velocity : Vector3.zero;
        }

        private static void Tell(Collider c, string message, object arg)
        {
            if (c.destroyed) return;
            var targets = new List<GameObject> { c.go };
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.go != c.go) targets.Add(rb.go);
            foreach (GameObject go in targets)
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) if (mb.awake) Host.Send(mb, message, arg);
            }
        }
    }

    /// <summary>A body moved by its velocity; forces change the velocity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float dt = Time.deltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * dt; break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / mass; break;
            }
        }

        /// <summary>Pushes away from the explosion point, weaker towards the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = position - (explosionPosition - Vector3.up * upwardsModifier);
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce((dist > 0f ? d / dist : Vector3.up) * explosionForce * falloff, mode);
        }

        internal void Move(float dt)
        {
            velocity *= Mathf.Max(0f, 1f - drag * dt);
            angularVelocity *= Mathf.Max(0f, 1f - angularDrag * dt);
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            }
        }
    }

    /// <summary>A collider; without its own size fields it is a unit box scaled by the transform.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return go.GetComponentInParent<Rigidbody>(); } }

        public virtual Bounds bounds { get { return Box(Vector3.zero, Vector3.one); } }

        internal Bounds Box(Vector3 center, Vector3 size)
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            // The box is moved by the transform and scaled by its lossy scale, but the rotation is
            // ignored. Unity's Collider.bounds gives the world-aligned box that encloses the
            // rotated collider, so it grows when the object turns.
            return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds { get { return Box(center, size); } }
    }

    /// <summary>What OnCollisionEnter/Exit receives: the other side and the relative velocity.</summary>
    public class Collision
    {
        public Collision(Collider other, Vector3 relativeVelocity)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>An axis-aligned box.</summary>
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }
    }
}
