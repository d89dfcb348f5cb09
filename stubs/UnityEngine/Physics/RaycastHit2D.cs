// Stand-in for Unity's UnityEngine.RaycastHit2D (result of a 2D raycast): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// What a 2D raycast hit; the default value (collider null) means nothing was hit.
    /// </summary>
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
        }

        /// <summary>The collider hit, or null.</summary>
        public Collider2D collider { get; }

        /// <summary>World point where the ray met the collider.</summary>
        public Vector2 point { get; }

        /// <summary>Surface normal at the hit point.</summary>
        public Vector2 normal { get; }
    }
}
