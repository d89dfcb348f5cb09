// Stand-in for Unity's UnityEngine.EventSystems.AbstractEventData (the "used" flag of an event): not the real engine.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the event data passed to handlers; a handler may mark it used.</summary>
    public abstract class AbstractEventData
    {
        private bool isUsed;

        /// <summary>Whether a handler has marked this event as handled.</summary>
        public virtual bool used => isUsed;

        /// <summary>Marks the event as handled.</summary>
        public virtual void Use()
        {
            isUsed = true;
        }

        /// <summary>Clears the flag before the event data is sent again.</summary>
        internal void Reset()
        {
            isUsed = false;
        }
    }
}
