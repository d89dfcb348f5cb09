// Stand-in for Unity's UnityEngine.UI.Button (a clickable control): not the real engine.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A control that runs its onClick listeners when clicked (PointerHost.Click).</summary>
    public class Button : Selectable
    {
        /// <summary>The event type of onClick.</summary>
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // Not serialized: listeners are added by code at run time, and a copy made by Instantiate
        // must start with its own empty event rather than share the original's.
        private readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        /// <summary>Raised when the button is clicked while active and interactable.</summary>
        public ButtonClickedEvent onClick => m_OnClick;
    }
}
