// Stand-in for Unity's UnityEngine.RectTransform (UI rectangle transform): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// The transform of a UI object: a rectangle of sizeDelta around its pivot, placed at
    /// anchoredPosition (the local x and y; anchors are always together at the parent's center).
    /// </summary>
    public class RectTransform : Transform
    {
        /// <summary>
        /// The axes of SetSizeWithCurrentAnchors.
        /// </summary>
        public enum Axis
        {
            Horizontal,
        }

        private Vector2 rectSize = Vector2.zero;
        private Vector2 rectPivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return rectSize; }
            set { rectSize = value; }
        }

        public Vector2 pivot
        {
            get { return rectPivot; }
            set { rectPivot = value; }
        }

        /// <summary>
        /// Sets the width of the rectangle (Horizontal is the one axis the game sizes).
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            rectSize.x = size;
        }

        internal override void CopyLocalFrom(Transform other)
        {
            base.CopyLocalFrom(other);
            if (other is RectTransform rect)
            {
                rectSize = rect.rectSize;
                rectPivot = rect.rectPivot;
            }
        }
    }
}
