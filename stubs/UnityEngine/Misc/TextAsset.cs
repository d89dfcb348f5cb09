// Stand-in for Unity's UnityEngine.TextAsset (a text file asset): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// A text file's contents.
    /// </summary>
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
