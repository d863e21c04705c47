// Stand-in for the engine's physics (UnityEngine): rigidbodies moved by velocity, force and drag,
// colliders as spheres for overlap queries and trigger enter messages. No gravity, no contacts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes here even when isKinematic is set, though Step never moves a
            // kinematic body; Unity's AddForce has no effect on a kinematic body.
            if (mode is ForceMode.Force or ForceMode.Impulse) force /= mass;
            if (mode is ForceMode.Force or ForceMode.Acceleration) force *= Time.fixedDeltaTime;
            velocity += force;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter => transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center);
        internal float WorldRadius
        {
            get
            {
                var scale = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            }
        }
    }

    public static class Physics
    {
        private static HashSet<(SphereCollider, SphereCollider)> touching = new();

        private static IEnumerable<SphereCollider> Colliders() =>
            Engine.Live.OfType<SphereCollider>().Where(c => c.gameObject.activeInHierarchy);

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => (c.WorldCenter - position).magnitude <= radius + c.WorldRadius).ToArray<Collider>();

        internal static void Step(float dt)
        {
            foreach (var body in Engine.Live.OfType<Rigidbody>().Where(b => !b.isKinematic && b.gameObject.activeInHierarchy).ToArray())
            {
                body.transform.position += body.velocity * dt;
                body.velocity *= Mathf.Clamp01(1 - body.drag * dt);
            }

            // A trigger pair needs a trigger and a rigidbody on either side.
            var colliders = Colliders().ToArray();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (var i = 0; i < colliders.Length; i++)
            {
                for (var j = i + 1; j < colliders.Length; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if ((a.WorldCenter - b.WorldCenter).magnitude <= a.WorldRadius + b.WorldRadius) now.Add((a, b));
                }
            }
            var entered = now.Where(pair => !touching.Contains(pair)).ToArray();
            touching = now;
            foreach (var (a, b) in entered)
            {
                Engine.Send(a.gameObject, "OnTriggerEnter", b);
                Engine.Send(b.gameObject, "OnTriggerEnter", a);
            }
        }
    }
}
