// Stand-in for Unity's UnityEngine.DepthTextureMode (camera depth texture flags): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// The depth texture a camera makes.
    /// </summary>
    public enum DepthTextureMode
    {
        /// <summary>No depth texture.</summary>
        None = 0,

        /// <summary>A depth texture.</summary>
        Depth = 1,
    }
}
