// Stand-in for the Unity engine's 2D physics (not the engine): gravity on bodies and overlap
// messages between box colliders, no collision response.
using System;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static void Step(float dt)
        {
            foreach (var c in Engine.all.ToArray())
            {
                if (!(c is Rigidbody2D rb) || !rb.gameObject.activeInHierarchy) continue;
                if (rb.gravityScale != 0) rb.velocity += gravity * rb.gravityScale * dt;
                if (rb.velocity != Vector2.zero) rb.position += rb.velocity * dt;
            }
            Engine.StepContacts();
        }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1, mass = 1;
        public Vector2 velocity;

        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { var e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }

        /// <summary>
        /// Sets the pose at once in this stub, whereas Unity's MovePosition and MoveRotation move
        /// the body during the next physics update.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }
        public void MoveRotation(float angle) { rotation = angle; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }

        internal virtual Vector2 Extents(Vector3 scale) { return Vector2.zero; }

        /// <summary>
        /// Compares axis-aligned boxes and ignores rotation, unlike Unity, which tests rotated
        /// colliders.
        /// </summary>
        internal bool Overlaps(Collider2D other)
        {
            Vector3 s = transform.lossyScale, so = other.transform.lossyScale;
            Vector2 d = (Vector2)(other.transform.position + Vector3.Scale(other.offset, so)) - (Vector2)(transform.position + Vector3.Scale(offset, s));
            Vector2 e = Extents(s) + other.Extents(so);
            return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Extents(Vector3 s) { return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f; }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }
}
