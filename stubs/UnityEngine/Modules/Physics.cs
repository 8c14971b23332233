// Stand-in of the Unity engine: Rigidbody, Collider, Collision, RaycastHit, Physics. No physics is
// simulated: bodies hold values, and collision messages are raised by the host, not by the engine.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public RigidbodyInterpolation interpolation { get; set; }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        // The velocity change one physics step of the force would make; kinematic bodies ignore forces.
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity += Change(force, mode);
        }

        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (!isKinematic) angularVelocity += Change(torque, mode);
        }

        Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / mass;
                case ForceMode.VelocityChange: return f;
                default: return f * Time.fixedDeltaTime / mass;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    // Built by the host (a test) to pass to OnCollisionEnter/Stay.
    public class Collision
    {
        public Collision() { }
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public struct RaycastHit
    {
        public float distance { get; set; }
    }

    public static class Physics
    {
        // No colliders are simulated: nothing is ever hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
