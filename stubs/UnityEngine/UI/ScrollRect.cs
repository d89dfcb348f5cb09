// Stand-in for Unity's UnityEngine.UI.ScrollRect (a draggable scroll view, horizontal use only): not the real engine.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A scroll view: a drag moves its horizontal position by the drag distance over the content's
    /// scrollable width (content width minus viewport width, from their sizeDelta). The content
    /// follows the finger, so a drag to the left (negative dx) raises the position. No inertia and
    /// no elastic pull-back: the position stays where the drag leaves it, even outside 0..1.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private RectTransform m_Viewport;

        private float normalizedPosition;
        private Vector2 dragStartPointer;
        private float dragStartPosition;

        /// <summary>The scrolled content; its children are the items.</summary>
        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        /// <summary>The visible window over the content.</summary>
        public RectTransform viewport
        {
            get => m_Viewport;
            set => m_Viewport = value;
        }

        /// <summary>0 at the content's left end, 1 at its right end.</summary>
        public float horizontalNormalizedPosition
        {
            get => normalizedPosition;
            set => normalizedPosition = value;
        }

        /// <summary>Stops any glide; the stand-in has no inertia, so there is none to stop.</summary>
        public void StopMovement()
        {
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            dragStartPointer = eventData.position;
            dragStartPosition = normalizedPosition;
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (m_Content == null || m_Viewport == null)
            {
                return;
            }
            float scrollable = m_Content.sizeDelta.x - m_Viewport.sizeDelta.x;
            if (scrollable <= 0f)
            {
                return;
            }
            float dx = eventData.position.x - dragStartPointer.x;
            normalizedPosition = dragStartPosition - dx / scrollable;
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
