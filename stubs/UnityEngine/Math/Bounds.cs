// Stand-in for Unity's UnityEngine.Bounds (axis-aligned box): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box given by its center and size.
    /// </summary>
    public struct Bounds
    {
        private Vector3 boundsCenter;
        private Vector3 boundsExtents;

        public Bounds(Vector3 center, Vector3 size)
        {
            boundsCenter = center;
            boundsExtents = size * 0.5f;
        }

        public Vector3 center => boundsCenter;

        public Vector3 size => boundsExtents * 2f;

        public Vector3 min => boundsCenter - boundsExtents;

        public Vector3 max => boundsCenter + boundsExtents;

        /// <summary>
        /// Grows the size by amount (half of it on each side).
        /// </summary>
        public void Expand(Vector3 amount)
        {
            boundsExtents += amount * 0.5f;
        }
    }
}
