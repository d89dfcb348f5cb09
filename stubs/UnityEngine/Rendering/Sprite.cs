// Stand-in for Unity's UnityEngine.Sprite (2D image asset): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A sprite asset; only its name is kept.
    /// </summary>
    public class Sprite : Object
    {
    }
}
