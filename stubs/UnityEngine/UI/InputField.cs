// Stand-in for Unity's UnityEngine.UI.InputField (a text entry box): not the real engine.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A text box; PointerHost.EndEdit types into it and raises onEndEdit.</summary>
    public class InputField : Selectable
    {
        /// <summary>The event type of onEndEdit.</summary>
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = "";

        // Not serialized, as Button.onClick: run-time listeners only.
        private readonly SubmitEvent m_OnEndEdit = new SubmitEvent();

        /// <summary>The text in the box; setting it raises no event.</summary>
        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        /// <summary>Raised with the text when editing ends.</summary>
        public SubmitEvent onEndEdit => m_OnEndEdit;
    }
}
