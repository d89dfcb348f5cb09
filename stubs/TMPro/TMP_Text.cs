// Stand-in for TextMeshPro's TMPro.TMP_Text (base of the TextMeshPro labels): not the real package.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>Base of the TextMeshPro labels: a Graphic with text.</summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        private string m_text = "";

        /// <summary>The label's text.</summary>
        public virtual string text
        {
            get => m_text;
            set => m_text = value;
        }
    }
}
