// Stand-in for Unity's UnityEngine.Mesh (geometry asset): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A mesh; only its bounds are kept.
    /// </summary>
    public class Mesh : Object
    {
        /// <summary>Local bounding box.</summary>
        public Bounds bounds { get; set; }
    }
}
