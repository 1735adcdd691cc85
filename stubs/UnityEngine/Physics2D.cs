// Plain stand-in of Unity's 2D physics (UnityEngine): bodies and colliders hold their settings; nothing falls or collides by itself (the host reports contacts).
namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public PhysicsMaterial2D sharedMaterial;
        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }

    public class CircleCollider2D : Collider2D { }

    /// A contact as the host reports it, seen from one body: the other body's object.
    public class Collision2D
    {
        public Collision2D(GameObject other) => gameObject = other;
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collider2D collider => gameObject.GetComponent<Collider2D>();
    }
}
