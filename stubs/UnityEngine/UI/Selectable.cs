// Stand-in for Unity's UnityEngine.UI.Selectable (base of the UI controls): not the real engine.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the UI controls: can be made non-interactable.</summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        /// <summary>Whether the control reacts to input.</summary>
        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }
    }
}
