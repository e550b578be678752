// Stand-in for UnityEngine's physics: Rigidbody, colliders and a plain fixed step (velocity,
// gravity, impulses, and OnTriggerEnter when a body's collider starts to overlap another, with
// boxes from position, scale and size). Not the engine's physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public void MovePosition(Vector3 position) => transform.position = position;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
        public void AddTorque(float x, float y, float z) => angularVelocity += new Vector3(x, y, z);
    }

    public class Collider : Component {
        public bool enabled = true;
        /// <summary>The box's size before the object's scale.</summary>
        public Vector3 size = Vector3.one;
    }

    public class CapsuleCollider : Collider { }
    public class BoxCollider : Collider { }

    public static class Physics {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Every collider, capsules included, is an axis-aligned box that ignores rotation, unlike
        /// Unity, which uses each collider's own shape.
        /// </summary>
        static bool Overlap(Collider a, Collider b) {
            Vector3 d = a.transform.position - b.transform.position;
            Vector3 sa = Vector3.Scale(a.size, a.transform.lossyScale), sb = Vector3.Scale(b.size, b.transform.lossyScale);
            return System.Math.Abs(d.x) * 2 < System.Math.Abs(sa.x) + System.Math.Abs(sb.x)
                && System.Math.Abs(d.y) * 2 < System.Math.Abs(sa.y) + System.Math.Abs(sb.y)
                && System.Math.Abs(d.z) * 2 < System.Math.Abs(sa.z) + System.Math.Abs(sb.z);
        }

        internal static void Step(List<Component> components) {
            List<Rigidbody> bodies = components.OfType<Rigidbody>().ToList();
            foreach (Rigidbody rb in bodies.Where(r => !r.isKinematic)) {
                if (rb.useGravity) rb.velocity += gravity * Time.fixedDeltaTime;
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            List<Collider> colliders = components.OfType<Collider>().Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Only the body's own object hears OnTriggerEnter, with no isTrigger check and no
            // OnTriggerExit, unlike Unity, which needs a trigger collider and tells both objects.
            foreach (Rigidbody rb in bodies.Where(r => r.gameObject.components.Any(c => c is MonoBehaviour)))
                foreach (Collider c in colliders.Where(c => c.gameObject == rb.gameObject))
                    foreach (Collider o in colliders.Where(o => o.gameObject != rb.gameObject && Overlap(c, o))) {
                        now.Add((c, o));
                        if (!touching.Contains((c, o)))
                            foreach (MonoBehaviour mb in rb.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(mb, "OnTriggerEnter", o);
                    }
            touching = now;
        }
    }
}
