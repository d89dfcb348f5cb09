// Stand-in for Unity's UnityEngine.Gizmos (editor scene-view drawing): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// Editor-only drawing; there is no scene view here, so every call does nothing.
    /// </summary>
    public static class Gizmos
    {
        /// <summary>Color of the next gizmo.</summary>
        public static Color color { get; set; }

        /// <summary>Does nothing (editor only).</summary>
        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        /// <summary>Does nothing (editor only).</summary>
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        /// <summary>Does nothing (editor only).</summary>
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
