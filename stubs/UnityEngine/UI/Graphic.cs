// Stand-in for Unity's UnityEngine.UI.Graphic (a drawable UI element; nothing is drawn here): not the real engine.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the drawable UI elements: a colour on a RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        /// <summary>The element's tint.</summary>
        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        /// <summary>Fills the element's mesh; the stand-in draws nothing, so it only clears it.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}
