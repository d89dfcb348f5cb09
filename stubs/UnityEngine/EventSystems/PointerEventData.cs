// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (one touch or mouse pointer): not the real engine.
namespace UnityEngine.EventSystems
{
    /// <summary>The state of one pointer; PointerHost keeps one per pointer id and moves it.</summary>
    public class PointerEventData : BaseEventData
    {
        internal PointerEventData(int pointerId)
        {
            this.pointerId = pointerId;
        }

        /// <summary>Which pointer (finger) this is.</summary>
        public int pointerId { get; }

        /// <summary>The pointer's current screen position in pixels.</summary>
        public Vector2 position { get; internal set; }

        /// <summary>The camera of the pressed canvas: null, as for a screen-overlay canvas.</summary>
        public Camera pressEventCamera => null;
    }
}
