// Stands in for the Unity engine: 2D bodies and colliders, with only what the scripts call. The
// plain physics step that moves them and reports new overlaps is in Host.cs.
namespace UnityEngine {

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float mass = 1;
        public float drag;
        public float angularDrag = .05f;
        // Degrees a second about z.
        public float angularVelocity;

        public void AddForce(Vector2 force) {
            velocity = velocity + force * (Host.deltaTime / mass);
        }

        public void AddTorque(float torque) {
            angularVelocity += torque * Host.deltaTime / mass;
        }

        internal void Step(float dt) {
            velocity = velocity * (1 / (1 + dt * drag));
            angularVelocity *= 1 / (1 + dt * angularDrag);
            transform.position = transform.position + new Vector3(velocity.x * dt, velocity.y * dt, 0);
            transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
        }
    }

    public class Collider2D : Component {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public class CircleCollider2D : Collider2D {
        public float radius = .5f;
    }

    public class Collision2D {
        // The other object of the contact.
        public GameObject gameObject { get; }

        internal Collision2D(GameObject other) {
            gameObject = other;
        }
    }

    public static class Physics2D {
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) {
            Host.ignored.Add(Host.Pair(collider1, collider2));
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) {
            return Host.ignored.Contains(Host.Pair(collider1, collider2));
        }
    }
}
