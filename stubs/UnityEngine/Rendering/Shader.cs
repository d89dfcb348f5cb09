// Stand-in for Unity's UnityEngine.Shader (a GPU program asset): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A shader asset; only its name is kept.
    /// </summary>
    public class Shader : Object
    {
    }
}
