// Stand-in for Unity's UnityEngine.UI.MaskableGraphic: not the real engine.
namespace UnityEngine.UI
{
    /// <summary>A Graphic that a mask may clip (no masking here).</summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
