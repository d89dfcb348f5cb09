// Stand-in for Unity's UnityEngine.Physics2D (2D physics queries): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// 2D physics queries over the live colliders.
    /// </summary>
    public static class Physics2D
    {
        /// <summary>
        /// The nearest live collider on a layer in <paramref name="layerMask"/> that the ray meets within
        /// <paramref name="distance"/>; a ray starting inside a collider hits it at the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return PhysicsWorld.Raycast(origin, direction, distance, layerMask);
        }
    }
}
