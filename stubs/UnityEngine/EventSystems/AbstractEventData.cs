// Stand-in for Unity's UnityEngine.EventSystems.AbstractEventData (base of event data): not the real engine.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the event data passed to handlers; a handler may mark it used.</summary>
    public abstract class AbstractEventData
    {
        /// <summary>Marks the event as handled (nothing here reads the mark).</summary>
        public virtual void Use()
        {
        }
    }
}
