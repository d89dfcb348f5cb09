// Stand-in for Unity's UnityEngine.UI.Text (a legacy UI label): not the real engine.
namespace UnityEngine.UI
{
    /// <summary>A UI label.</summary>
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";

        /// <summary>The label's text.</summary>
        public virtual string text
        {
            get => m_Text;
            set => m_Text = value;
        }
    }
}
