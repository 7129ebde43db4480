// A stand-in for the Unity engine, not the engine itself: bodies that forces, gravity and their own
// velocity move, and the colliders and contacts the scripts in src/ read. No collision detection:
// contacts come from the host (Engine.Contact).
namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        /// <summary>Radians per second around each world axis.</summary>
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += Change(force, mode);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.rotation * force, mode);
        }

        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += Change(new Vector3(x, y, z), mode);
        }

        Vector3 Change(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return force * Time.deltaTime / mass;
                case ForceMode.Acceleration: return force * Time.deltaTime;
                case ForceMode.Impulse: return force / mass;
                default: return force;
            }
        }

        /// <summary>One physics step: gravity, then the move and the turn.</summary>
        internal void Step()
        {
            velocity += Physics.gravity * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
            float radians = angularVelocity.magnitude * Time.deltaTime;
            if (radians > 0)
            {
                transform.rotation = Quaternion.AngleAxis((float)(radians * 180 / System.Math.PI), angularVelocity) * transform.rotation;
            }
        }
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class Collision
    {
        public GameObject gameObject { get; }

        public Collision(GameObject other)
        {
            gameObject = other;
        }
    }
}
