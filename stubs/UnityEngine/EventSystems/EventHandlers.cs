// Stand-in for Unity's UnityEngine.EventSystems handler interfaces (pointer and drag events): not the real engine.
namespace UnityEngine.EventSystems
{
    /// <summary>Marks a component that takes event-system events.</summary>
    public interface IEventSystemHandler
    {
    }

    /// <summary>Takes a pointer press on its object.</summary>
    public interface IPointerDownHandler : IEventSystemHandler
    {
        /// <summary>Called when a pointer goes down on the object.</summary>
        void OnPointerDown(PointerEventData eventData);
    }

    /// <summary>Takes a pointer release on its object.</summary>
    public interface IPointerUpHandler : IEventSystemHandler
    {
        /// <summary>Called when a pointer is released on the object.</summary>
        void OnPointerUp(PointerEventData eventData);
    }

    /// <summary>Takes a click (press and release) on its object.</summary>
    public interface IPointerClickHandler : IEventSystemHandler
    {
        /// <summary>Called when the object is clicked.</summary>
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>Takes the start of a drag on its object.</summary>
    public interface IBeginDragHandler : IEventSystemHandler
    {
        /// <summary>Called when a drag starts.</summary>
        void OnBeginDrag(PointerEventData eventData);
    }

    /// <summary>Takes each move of a drag on its object.</summary>
    public interface IDragHandler : IEventSystemHandler
    {
        /// <summary>Called when the dragging pointer moves.</summary>
        void OnDrag(PointerEventData eventData);
    }

    /// <summary>Takes the end of a drag on its object.</summary>
    public interface IEndDragHandler : IEventSystemHandler
    {
        /// <summary>Called when a drag ends.</summary>
        void OnEndDrag(PointerEventData eventData);
    }
}
