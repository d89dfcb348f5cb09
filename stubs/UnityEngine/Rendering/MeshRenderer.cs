// Stand-in for Unity's UnityEngine.MeshRenderer (draws a MeshFilter's mesh): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A renderer for a mesh; only its material and visibility are kept.
    /// </summary>
    public class MeshRenderer : Renderer
    {
    }
}
