// Stand-in for the Unity engine (not Unity's code): colliders as axis-aligned boxes in world space,
// trigger messages, ray and sphere queries, plain rigid bodies and a straight-line navigation agent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled { get; set; } = true;

        internal virtual (Vector3 min, Vector3 max) Box => (transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box stays aligned with the world axes and ignores the transform's rotation, while a
        /// Unity box collider turns with its object.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Box
        {
            get
            {
                var c = transform.TransformPoint(center);
                var s = Vector3.Scale(size, transform.lossyScale);
                var half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
                return (c - half, c + half);
            }
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2, radius = 0.5f, skinWidth = 0.08f;

        // Moves by the motion, with no collisions.
        public void Move(Vector3 motion)
        {
            if (enabled) transform.position += motion;
        }

        /// <summary>
        /// The capsule is treated as a box whose half extents are the radius across and half the
        /// height upward (but no less than the radius). Unity collides against the capsule shape
        /// itself.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Box
        {
            get
            {
                var c = transform.TransformPoint(center);
                var half = new Vector3(radius, Math.Max(height / 2, radius), radius);
                return (c - half, c + half);
            }
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        /// <summary>
        /// AddForce adds the force here whatever the ForceMode. In Unity, Force and Acceleration
        /// are scaled by the time step, and Force and Impulse are divided by the mass.
        /// </summary>
        public Vector3 velocity;

        // An impulse on a body of mass 1 sets its velocity; there is no gravity.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

        internal override void Step(float deltaTime) => transform.position += velocity * deltaTime;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders(int layerMask) => Engine.Live(true).SelectMany(o => o.components.OfType<Collider>())
            .Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0).ToList();

        // Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to both objects of each pair where one is a trigger.
        internal static void Step()
        {
            var colliders = Colliders(~0);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    // Here no Rigidbody is needed on either object and layers are not checked.
                    // Unity sends trigger messages only when one of the pair has a Rigidbody or
                    // character controller, and it also obeys the layer collision matrix.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a.Box, b.Box)) now.Add((a, b));
                }
            foreach (var (a, b) in now) Message(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList()) Message(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Message(Collider a, Collider b, string method)
        {
            if (a == null || b == null) return;
            foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, method, b);
            foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, method, a);
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) => Colliders(layerMask).Any(c =>
        {
            var (min, max) = c.Box;
            var nearest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
            return (nearest - position).magnitude <= radius;
        });

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);

        // The nearest box the sphere reaches along the direction; one it starts inside is not hit, as in Unity.
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var d = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                var (min, max) = c.Box;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float lo = min[i] - radius, hi = max[i] + radius;
                    if (Math.Abs(d[i]) < 1e-8f)
                    {
                        if (origin[i] < lo || origin[i] > hi) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo - origin[i]) / d[i], t2 = (hi - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near <= maxDistance && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, point = origin + d * near, distance = near };
            }
            return hitInfo.collider != null;
        }
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward its destination at its speed.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination { get; private set; }
        bool hasDestination;

        /// <summary>
        /// This always returns true. Unity returns false when the destination request fails.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasDestination = true;
        }

        internal override void Step(float deltaTime)
        {
            if (!hasDestination || !enabled) return;
            var toGo = destination - transform.position;
            float step = speed * deltaTime;
            // Like Unity's default updateRotation, the agent faces the way it goes.
            if (toGo.x != 0 || toGo.z != 0) transform.rotation = Quaternion.LookRotation(new Vector3(toGo.x, 0, toGo.z));
            // The agent moves at full speed from its first step and turns at once. Unity's agent
            // has acceleration, a stopping distance and an angular speed.
            transform.position = toGo.magnitude <= step ? destination : transform.position + toGo.normalized * step;
        }
    }
}
