// Stand-in for Unity's UnityEngine.Collider2D (2D collider base): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A 2D shape on a GameObject, scaled by its transform (rotation ignored). Triggers fire
    /// OnTriggerEnter2D; raycasts and OverlapPoint test against it.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        private static int nextId;

        // Pair key part; renewed when the collider stops being live, so a later overlap starts a new contact.
        internal int id;

        // World shape, refreshed by UpdateShape: centre and half extents of the axis-aligned bounds.
        internal Vector2 worldCenter;
        internal Vector2 worldExtents;

        // Body lookup cached for one physics step.
        internal int bodyStamp = -1;
        internal Rigidbody2D body;

        /// <summary>Registers the collider with the physics step.</summary>
        protected Collider2D()
        {
            id = nextId++;
            PhysicsWorld.Register(this);
        }

        // Inspector values are serialized fields, so Instantiate copies them.
        [SerializeField]
        private Vector2 shapeOffset;

        [SerializeField]
        private bool trigger;

        /// <summary>Local offset of the shape's centre, scaled with the object.</summary>
        public Vector2 offset
        {
            get { return shapeOffset; }
            set { shapeOffset = value; }
        }

        /// <summary>Triggers report overlaps through OnTriggerEnter2D.</summary>
        public bool isTrigger
        {
            get { return trigger; }
            set { trigger = value; }
        }

        internal override void OnActiveChanged(bool live)
        {
            base.OnActiveChanged(live);
            if (!live)
            {
                id = nextId++;
            }
        }

        /// <summary>Whether the world point lies inside the shape.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            UpdateShape();
            return Contains(point);
        }

        /// <summary>True while alive, enabled and on an object active in the hierarchy.</summary>
        internal bool IsLive
        {
            get { return !IsDestroyed && enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        /// <summary>Recomputes the world centre and extents from the transform.</summary>
        internal void UpdateShape()
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            Vector2 o = offset;
            worldCenter = new Vector2(p.x + o.x * s.x, p.y + o.y * s.y);
            worldExtents = LocalExtents(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }

        /// <summary>Half extents of the world shape for the given absolute scale.</summary>
        internal abstract Vector2 LocalExtents(float scaleX, float scaleY);

        /// <summary>Whether the world point is inside (after UpdateShape).</summary>
        internal abstract bool Contains(Vector2 point);

        /// <summary>
        /// Ray test (after UpdateShape) for a unit direction: the distance to the entry point and the normal there.
        /// </summary>
        internal abstract bool Intersect(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal);
    }
}
