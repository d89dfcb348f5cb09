// Stand-in for Unity's UnityEngine.SpriteRenderer (draws a sprite): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A renderer for a sprite with a tint color.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Color tint = Color.white;

        [SerializeField]
        private Sprite spriteValue;

        /// <summary>Tint color (white by default).</summary>
        public Color color
        {
            get { return tint; }
            set { tint = value; }
        }

        /// <summary>The sprite drawn.</summary>
        public Sprite sprite
        {
            get { return spriteValue; }
            set { spriteValue = value; }
        }
    }
}
