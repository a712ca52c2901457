// Stand-in for the Unity engine: physics. Nothing is simulated: bodies keep their state, and queries find
// nothing unless the host answers them (Host.Raycaster for rays and casts, Host.Overlap for OverlapSphere).
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        /// <summary>
        /// Bounds here are a box centred on the transform with lossyScale as its size. Unity
        /// instead gives the world-space box around the collider's actual shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; private set; }
        public Vector3 normal { get; private set; }
        public Collider thisCollider { get; private set; }
        public Collider otherCollider { get; private set; }

        public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
        {
            this.point = point; this.normal = normal; this.thisCollider = thisCollider; this.otherCollider = otherCollider;
        }
    }

    // Built by the host when it sends OnCollisionEnter/Exit, as the physics engine would.
    public class Collision
    {
        public Collider collider { get; private set; }
        public ContactPoint[] contacts { get; private set; }
        public GameObject gameObject
        {
            get { Rigidbody body = collider != null ? collider.attachedRigidbody : null; return body != null ? body.gameObject : collider != null ? collider.gameObject : null; }
        }

        public Collision(Collider collider, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true, freezeRotation;
        public float mass = 1f;

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            if (isKinematic) return Vector3.zero;
            // Force and Acceleration add nothing here, unlike Unity, which applies them over the
            // physics step. Impulse divides by mass even for torque, where Unity uses the inertia
            // tensor. For example, an Impulse of (0, 10, 0) on a body with mass 2 adds (0, 5, 0).
            return mode == ForceMode.VelocityChange ? v : mode == ForceMode.Impulse ? v * (1f / mass) : Vector3.zero;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mode); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit? hit = Host.Raycaster != null ? Host.Raycaster(ray, maxDistance, layerMask) : null;
            hitInfo = hit ?? default(RaycastHit);
            return hit.HasValue;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(start, end - start), out hitInfo, (end - start).magnitude, layerMask);
        }

        // The capsule is swept like a ray from point1; the host answers it.
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(point1, direction), out hitInfo, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return (Host.Overlap != null ? Host.Overlap(position, radius, layerMask) : null) ?? new Collider[0];
        }
    }
}
