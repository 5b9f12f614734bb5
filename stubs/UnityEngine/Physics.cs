// Stand-in for the Unity engine's physics, not the engine itself: axis-aligned boxes only.
// CharacterController.Move stops against solid boxes, triggers send OnTriggerEnter/Stay,
// Physics.Raycast hits solid boxes, and Rigidbody integrates its velocities.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        VelocityChange,
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract (Vector3 min, Vector3 max) Box();

        internal bool Overlaps(Collider other)
        {
            var (a, b) = (Box(), other.Box());
            for (int i = 0; i < 3; i++)
            {
                if (a.min[i] >= b.max[i] - 1e-4f || a.max[i] <= b.min[i] + 1e-4f)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Ignores rotation and the parent's scale, so the box stays axis-aligned; Unity's box
        /// collider turns and scales with the whole hierarchy.
        /// </summary>
        internal override (Vector3, Vector3) Box()
        {
            Vector3 c = transform.position + Vector3.Scale(center, transform.localScale);
            Vector3 half = Vector3.Scale(size, transform.localScale) / 2;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            return (c - half, c + half);
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public bool isGrounded { get; private set; }

        internal override (Vector3, Vector3) Box()
        {
            Vector3 half = new Vector3(radius, height / 2, radius);
            return (transform.position + center - half, transform.position + center + half);
        }

        /// <summary>Moves axis by axis, stopping at the face of each solid box it runs into.</summary>
        public void Move(Vector3 motion)
        {
            if (!enabled)
            {
                return;
            }
            isGrounded = false;
            List<Collider> solids = Physics.Solids().ToList();
            for (int axis = 0; axis < 3; axis++)
            {
                if (motion[axis] == 0)
                {
                    continue;
                }
                List<Collider> before = solids.Where(Overlaps).ToList();
                Vector3 p = transform.position;
                p[axis] += motion[axis];
                transform.position = p;
                foreach (Collider solid in solids.Where(s => Overlaps(s) && !before.Contains(s)))
                {
                    var (min, max) = Box();
                    var (smin, smax) = solid.Box();
                    p[axis] += motion[axis] > 0 ? smin[axis] - max[axis] : smax[axis] - min[axis];
                    transform.position = p;
                    isGrounded |= axis == 1 && motion.y < 0;
                }
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;
        public bool useGravity = true;

        /// <summary>
        /// Treats the mass as 1; Unity's default force mode divides by the body's mass.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * (mode == ForceMode.VelocityChange ? 1 : Time.deltaTime);
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
            }
        }

        internal void Integrate()
        {
            if (useGravity)
            {
                velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
            }
            transform.position += velocity * Time.deltaTime;
            if (angularVelocity.magnitude > 0)
            {
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Time.deltaTime * 180 / MathF.PI, angularVelocity) * transform.rotation;
            }
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Host.Active.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        internal static IEnumerable<Collider> Solids() => Colliders().Where(c => c is BoxCollider && !c.isTrigger);

        /// <summary>
        /// Tests only solid box colliders; Unity by default also hits triggers and character
        /// controllers.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = direction / direction.magnitude;
            foreach (Collider solid in Solids().Where(s => (layerMask & (1 << s.gameObject.layer)) != 0))
            {
                var (min, max) = solid.Box();
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        far = origin[i] < min[i] || origin[i] > max[i] ? -1 : far;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The physics part of a step: bodies move, then overlapping pairs with a trigger are told.</summary>
        internal static void Simulate()
        {
            foreach (Rigidbody body in Host.Active.SelectMany(o => o.components.OfType<Rigidbody>()))
            {
                body.Integrate();
            }
            var now = new HashSet<(Collider, Collider)>();
            List<Collider> all = Colliders();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Any overlap involving a trigger is reported and leaving sends nothing; Unity
                    // needs a Rigidbody or CharacterController on one side and sends
                    // OnTriggerExit.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !a.Overlaps(b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    Tell(a.gameObject, message, b);
                    Tell(b.gameObject, message, a);
                }
            }
            touching = now;
        }

        static void Tell(GameObject obj, string message, Collider other)
        {
            foreach (MonoBehaviour b in obj.components.OfType<MonoBehaviour>().ToList())
            {
                Host.Send(b, message, other);
            }
        }
    }
}
