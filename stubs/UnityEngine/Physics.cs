// A plain stand-in for the Unity engine, so that the scripts in src/ run here: rigidbodies, boxes,
// raycasts and a simple physics step.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public Vector3 angularVelocity = Vector3.zero;
        public bool isKinematic;
        internal Vector3 force = Vector3.zero;

        public Vector3 position => transform.position;

        // Along the body's own axes, for a mass of 1.
        public void AddRelativeForce(float x, float y, float z)
        {
            force = force + transform.rotation * new Vector3(x, y, z);
        }
    }

    // An axis-aligned box centred on its transform.
    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Transform transform;
        public Rigidbody rigidbody;
    }

    public static class Physics
    {
        internal static readonly Vector3 startGravity = new Vector3(0, -9.81f, 0);
        public static Vector3 gravity = startGravity;
        private static readonly Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };

        // The nearest box of an active object along the ray; a box that holds the origin strictly
        // inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 d = direction.normalized;
            foreach (BoxCollider box in GameObject.Active<BoxCollider>())
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 normal = Vector3.zero, centre = box.transform.position;
                for (int i = 0; i < 3; i++)
                {
                    float o = origin[i] - centre[i], h = box.size[i] / 2;
                    if (d[i] == 0)
                    {
                        far = System.MathF.Abs(o) > h ? -1 : far;
                        continue;
                    }
                    float t1 = (-h - o) / d[i], t2 = (h - o) / d[i], entry = System.MathF.Min(t1, t2);
                    if (entry > near)
                    {
                        near = entry;
                        normal = axes[i] * (d[i] > 0 ? -1 : 1);
                    }
                    far = System.MathF.Min(far, System.MathF.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { point = origin + d * near, normal = normal, distance = near, transform = box.transform, rigidbody = box.GetComponent<Rigidbody>() };
                }
            }
            return hitInfo.transform != null;
        }

        // Moves each active, non-kinematic body; one that would pass into a box stops just off it
        // and keeps only the velocity along the surface.
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in GameObject.Active<Rigidbody>())
            {
                if (body.isKinematic)
                {
                    continue;
                }
                body.velocity = body.velocity + (gravity + body.force) * dt;
                body.force = Vector3.zero;
                Vector3 move = body.velocity * dt;
                RaycastHit hit;
                if (Raycast(body.position, move, out hit) && hit.distance <= move.magnitude)
                {
                    body.transform.position = hit.point + hit.normal * 0.001f;
                    body.velocity = body.velocity - hit.normal * Vector3.Dot(body.velocity, hit.normal);
                }
                else
                {
                    body.transform.position = body.position + move;
                }
                float turn = body.angularVelocity.magnitude * dt;
                if (turn > 0)
                {
                    body.transform.rotation = Quaternion.AngleAxis(turn * 180 / System.MathF.PI, body.angularVelocity) * body.transform.rotation;
                }
            }
        }
    }
}
