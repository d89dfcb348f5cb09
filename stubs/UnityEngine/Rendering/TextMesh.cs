// Stand-in for Unity's UnityEngine.TextMesh (3D text): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// Text shown in the world; only the text is kept.
    /// </summary>
    public class TextMesh : Component
    {
        [SerializeField]
        private string textValue = "";

        /// <summary>The text shown.</summary>
        public string text
        {
            get { return textValue; }
            set { textValue = value; }
        }
    }
}
