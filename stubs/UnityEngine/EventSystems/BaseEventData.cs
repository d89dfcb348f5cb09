// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData: not the real engine.
namespace UnityEngine.EventSystems
{
    /// <summary>Event data of the event system (nothing beyond AbstractEventData here).</summary>
    public class BaseEventData : AbstractEventData
    {
    }
}
