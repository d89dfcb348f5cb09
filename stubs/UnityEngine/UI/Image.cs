// Stand-in for Unity's UnityEngine.UI.Image (a sprite on the UI): not the real engine.
namespace UnityEngine.UI
{
    /// <summary>A UI element showing a sprite.</summary>
    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        /// <summary>The sprite shown.</summary>
        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }
    }
}
