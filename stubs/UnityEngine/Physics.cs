// Stand-in for the Unity engine (not the engine itself): plain 2D physics parts. The engine's
// frame loop moves the bodies, holds the hinges and finds the touching circles.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1, inertia = 1, drag, angularDrag = 0.05f;
        private Vector2 force;
        private float torque;

        public void AddForce(Vector2 f) {
            force += f;
        }

        public void AddTorque(float t) {
            torque += t;
        }

        // One Euler step from this frame's forces, then the drags.
        internal void Step(float dt) {
            velocity = (velocity + force * (dt / mass)) * Mathf.Clamp01(1 - drag * dt);
            angularVelocity = (angularVelocity + torque * dt / inertia) * Mathf.Clamp01(1 - angularDrag * dt);
            force = Vector2.zero;
            torque = 0;
            transform.position += (Vector3)(velocity * dt);
            transform.angle += angularVelocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        // The body on this object or the nearest one above it.
        public Rigidbody2D attachedRigidbody {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) { return body; }
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor, connectedAnchor;
        public bool useLimits;
    }
}
