// Stand-in for Unity's UnityEngine.UI.VertexHelper (a UI mesh being built): not the real engine.
namespace UnityEngine.UI
{
    /// <summary>The mesh a Graphic fills; the stand-in keeps no vertices since nothing is drawn.</summary>
    public class VertexHelper
    {
        /// <summary>Empties the mesh (it holds nothing here).</summary>
        public void Clear()
        {
        }
    }
}
