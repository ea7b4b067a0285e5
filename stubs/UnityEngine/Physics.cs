// Stand-in for the Unity engine (not the engine itself): bodies, axis-aligned boxes and spheres,
// casts and trigger messages. Bodies have no gravity of their own and never push each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force, Acceleration, Impulse, VelocityChange
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal, Ignore, Collide
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public sealed class Rigidbody : Component
    {
        private Vector3 m_Acceleration;
        private Vector3 m_VelocityChange;

        public float mass = 1f;

        public Vector3 velocity { get; set; }

        /// <summary>Gathered until the next fixed step integrates it.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: m_Acceleration += force / mass; break;
                case ForceMode.Acceleration: m_Acceleration += force; break;
                case ForceMode.Impulse: m_VelocityChange += force / mass; break;
                case ForceMode.VelocityChange: m_VelocityChange += force; break;
            }
        }

        internal void Integrate(float deltaTime)
        {
            velocity += m_Acceleration * deltaTime + m_VelocityChange;
            m_Acceleration = m_VelocityChange = Vector3.zero;
            transform.position += velocity * deltaTime;
        }
    }

    public abstract class Collider : Component
    {
        private bool m_Enabled = true;

        /// <summary>Disabling a collider drops its ignore-collision pairs, as the engine does.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                m_Enabled = value;
                if (!value)
                    Physics.s_IgnoredPairs.RemoveWhere(pair => pair.Item1 == this || pair.Item2 == this);
            }
        }

        public bool isTrigger;

        public Vector3 center;

        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();

        internal Vector3 WorldCenter => transform.position + Vector3.Scale(center, transform.localScale);

        /// <summary>Nearest entry of a ray into this shape grown by a radius; none from inside.</summary>
        internal abstract bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance, out Vector3 normal);
    }

    /// <summary>Axis-aligned: the transform's orientation is not applied.</summary>
    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 HalfExtents
        {
            get
            {
                Vector3 scaled = Vector3.Scale(size, transform.localScale) / 2f;
                return new Vector3(Math.Abs(scaled.x), Math.Abs(scaled.y), Math.Abs(scaled.z));
            }
        }

        internal override bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance, out Vector3 normal)
        {
            Vector3 min = WorldCenter - HalfExtents - Vector3.one * radius, max = WorldCenter + HalfExtents + Vector3.one * radius;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            distance = 0f;
            normal = Vector3.zero;

            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(direction[axis]) < 1e-8f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis])
                        return false;

                    continue;
                }

                float near = ((direction[axis] > 0f ? min : max)[axis] - origin[axis]) / direction[axis];
                float far = ((direction[axis] > 0f ? max : min)[axis] - origin[axis]) / direction[axis];

                if (near > enter)
                {
                    enter = near;
                    normal = Vector3.zero;
                    normal[axis] = -Math.Sign(direction[axis]);
                }

                exit = Math.Min(exit, far);
            }

            distance = enter;
            return enter <= exit && enter >= 0f;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float WorldRadius => radius * Math.Max(Math.Abs(transform.localScale.x), Math.Max(Math.Abs(transform.localScale.y), Math.Abs(transform.localScale.z)));

        internal override bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance, out Vector3 normal)
        {
            float grown = WorldRadius + radius;
            Vector3 offset = origin - WorldCenter;
            float along = Vector3.Dot(offset, direction), outside = offset.sqrMagnitude - grown * grown;
            float discriminant = along * along - outside;
            distance = -along - (float)Math.Sqrt(Math.Max(discriminant, 0f));
            normal = (offset + direction * distance) / grown;
            return outside > 0f && discriminant >= 0f && distance >= 0f;
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> s_IgnoredPairs = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> s_TriggerPairs = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(origin, direction, 0f, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, 0f, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        /// <summary>The hit point is where the swept sphere touches the collider.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(origin, direction, radius, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>An ignored pair neither collides nor sends trigger messages.</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2) => s_IgnoredPairs.Add(Pair(collider1, collider2));

        internal static void Reset()
        {
            s_IgnoredPairs.Clear();
            s_TriggerPairs.Clear();
        }

        /// <summary>
        /// Moves the bodies, keeps their solid colliders out of the static solid ones (removing the
        /// velocity into the surface), then sends OnTriggerEnter/OnTriggerExit for overlaps that began or ended.
        /// </summary>
        internal static void Simulate(float deltaTime)
        {
            Collider[] colliders = ActiveColliders().ToArray();
            Collider[] staticSolids = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToArray();

            foreach (Rigidbody body in Application.s_GameObjects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()))
            {
                body.Integrate(deltaTime);

                foreach (Collider own in body.GetComponents<Collider>().Where(c => c.enabled && !c.isTrigger))
                {
                    foreach (Collider other in staticSolids.Where(c => !s_IgnoredPairs.Contains(Pair(own, c))))
                    {
                        // Solid contact here only pushes the body out and strips its velocity into
                        // the surface. Unity also sends OnCollisionEnter, OnCollisionStay and
                        // OnCollisionExit, which this stub never sends.
                        if (Penetration(own, other, out Vector3 direction, out float depth))
                        {
                            body.transform.position += direction * depth;
                            body.velocity -= direction * Math.Min(0f, Vector3.Dot(body.velocity, direction));
                        }
                    }
                }
            }

            HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    (Collider a, Collider b) = Pair(colliders[i], colliders[j]);

                    if ((a.isTrigger || b.isTrigger) && (a.attachedRigidbody != null || b.attachedRigidbody != null) && a.gameObject != b.gameObject
                        && !s_IgnoredPairs.Contains((a, b)) && Penetration(a, b, out _, out _))
                        overlaps.Add((a, b));
                }
            }

            // Only enter and exit messages are sent. Unity also sends OnTriggerStay to both
            // objects on each physics step while a pair keeps overlapping.
            foreach ((Collider a, Collider b) in overlaps.Except(s_TriggerPairs))
                SendTriggerMessage("OnTriggerEnter", a, b);

            // A pair that ends because a collider was disabled, deactivated or destroyed sends nothing.
            foreach ((Collider a, Collider b) in s_TriggerPairs.Except(overlaps).Where(p => colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
                SendTriggerMessage("OnTriggerExit", a, b);

            s_TriggerPairs = overlaps;
        }

        private static void SendTriggerMessage(string methodName, Collider a, Collider b)
        {
            a.gameObject.SendMessage(methodName, b);
            b.gameObject.SendMessage(methodName, a);
        }

        private static (Collider, Collider) Pair(Collider a, Collider b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        private static IEnumerable<Collider> ActiveColliders()
        {
            return Application.s_GameObjects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);
        }

        private static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = default;
            direction = direction.normalized;

            if (direction == Vector3.zero)
                return false;

            foreach (Collider collider in ActiveColliders())
            {
                // Only Ignore drops triggers here, so UseGlobal always acts as Collide. Unity
                // makes UseGlobal follow Physics.queriesHitTriggers, which is true by default.
                if ((layerMask & (1 << collider.gameObject.layer)) == 0 || (collider.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore))
                    continue;

                if (collider.Cast(origin, direction, radius, out float distance, out Vector3 normal) && distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance))
                    hitInfo = new RaycastHit { point = origin + direction * distance - normal * radius, normal = normal, distance = distance, collider = collider };
            }

            return hitInfo.collider != null;
        }

        /// <summary>The direction and depth that move a out of b; false when they don't overlap.</summary>
        private static bool Penetration(Collider a, Collider b, out Vector3 direction, out float depth)
        {
            direction = Vector3.zero;
            depth = 0f;

            if (a is BoxCollider && b is SphereCollider)
            {
                bool overlaps = Penetration(b, a, out direction, out depth);
                direction = -direction;
                return overlaps;
            }

            Vector3 offset = a.WorldCenter - b.WorldCenter;

            if (a is SphereCollider sphere && b is SphereCollider other)
            {
                depth = sphere.WorldRadius + other.WorldRadius - offset.magnitude;
                direction = offset == Vector3.zero ? Vector3.up : offset.normalized;
                return depth > 0f;
            }

            BoxCollider box = (BoxCollider)b;
            Vector3 halfExtents = box.HalfExtents;

            if (a is SphereCollider ball)
            {
                Vector3 closest = new Vector3(Math.Clamp(offset.x, -halfExtents.x, halfExtents.x), Math.Clamp(offset.y, -halfExtents.y, halfExtents.y), Math.Clamp(offset.z, -halfExtents.z, halfExtents.z));

                if (closest != offset)
                {
                    depth = ball.WorldRadius - (offset - closest).magnitude;
                    direction = (offset - closest).normalized;
                    return depth > 0f;
                }

                halfExtents += Vector3.one * ball.WorldRadius;
            }
            else
            {
                halfExtents += ((BoxCollider)a).HalfExtents;
            }

            // The centre is inside (or the boxes overlap): out along the axis of least overlap.
            depth = float.PositiveInfinity;

            for (int axis = 0; axis < 3; axis++)
            {
                float overlap = halfExtents[axis] - Math.Abs(offset[axis]);

                if (overlap < depth)
                {
                    depth = overlap;
                    direction = Vector3.zero;
                    direction[axis] = offset[axis] < 0f ? -1f : 1f;
                }
            }

            return depth > 0f;
        }
    }
}
