// Stand-in for the Unity engine's physics, not the engine: rigidbodies keep a velocity that forces
// change and that each physics step moves them by; colliders are points. No gravity, no collision solving.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        // Force acts over one physics step; Impulse at once.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force / mass * (mode == ForceMode.Force ? Time.deltaTime : 1);

        // Pushes away from the blast, less with distance and not at all beyond radius; the blast is
        // taken upwardsModifier lower, which lifts what it pushes.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            float distance = (transform.position - explosionPosition).magnitude;
            if (distance > explosionRadius)
                return;
            Vector3 away = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(away * explosionForce * (1 - distance / explosionRadius), mode);
        }
    }

    public class Collider : Component
    {
        // Its own rigidbody, else the nearest one above it.
        public Rigidbody attachedRigidbody
        {
            get
            {
                Rigidbody body = null;
                for (Transform t = transform; !body && t != null; t = t.parent)
                    body = t.GetComponent<Rigidbody>();
                return body;
            }
        }
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            transform.position += motion;
        }
    }

    public static class Physics
    {
        // The active colliders whose position lies within radius.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in GameObject.Active())
                foreach (Component c in go.components)
                    if (c is Collider collider && (go.transform.position - position).sqrMagnitude <= radius * radius)
                        found.Add(collider);
            return found.ToArray();
        }
    }
}
