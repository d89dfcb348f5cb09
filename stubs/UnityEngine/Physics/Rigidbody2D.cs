// Stand-in for Unity's UnityEngine.Rigidbody2D (2D physics body): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A 2D body: its velocity moves its transform each fixed step; MovePosition places it at the next step.
    /// </summary>
    public class Rigidbody2D : Component
    {
        private bool hasPendingMove;
        private Vector2 pendingMove;

        /// <summary>Registers the body with the physics step.</summary>
        public Rigidbody2D()
        {
            PhysicsWorld.Register(this);
        }

        /// <summary>World units per second; applied after each fixed step's FixedUpdate.</summary>
        public Vector2 velocity { get; set; }

        /// <summary>Turn about z in degrees (sets the transform's world rotation).</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
        }

        /// <summary>Places the body at this world position at the next fixed step.</summary>
        public void MovePosition(Vector2 position)
        {
            pendingMove = position;
            hasPendingMove = true;
        }

        /// <summary>Moves the transform by one step of dt seconds (or to the pending position).</summary>
        internal void Step(float dt)
        {
            Vector3 p = transform.position;
            if (hasPendingMove)
            {
                hasPendingMove = false;
                transform.position = new Vector3(pendingMove.x, pendingMove.y, p.z);
            }
            else if (velocity.x != 0f || velocity.y != 0f)
            {
                transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            }
        }
    }
}
