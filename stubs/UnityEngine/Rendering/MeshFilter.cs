// Stand-in for Unity's UnityEngine.MeshFilter (holds a renderer's mesh): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// Holds the mesh a MeshRenderer draws.
    /// </summary>
    public class MeshFilter : Component
    {
        [SerializeField]
        private Mesh mesh;

        /// <summary>The mesh asset (shared, not copied).</summary>
        public Mesh sharedMesh
        {
            get { return mesh; }
            set { mesh = value; }
        }
    }
}
