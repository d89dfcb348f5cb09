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

        /// <summary>
        /// True when the control itself is interactable and no enabled CanvasGroup on it or above it
        /// turns interaction off.
        /// </summary>
        internal bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
