// Stand-in for Unity's UnityEngine.RectTransformUtility (screen-to-UI conversion, screen-overlay canvas only): not the real engine.
namespace UnityEngine
{
    /// <summary>Converts screen points for a screen-overlay canvas, where world x, y are screen pixels.</summary>
    public static class RectTransformUtility
    {
        /// <summary>
        /// The world point under a screen point on the rectangle's plane: x, y as on the screen, z the
        /// rectangle's. Always true (an overlay canvas is never behind its camera).
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            float z = rect != null ? rect.position.z : 0f;
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, z);
            return true;
        }
    }
}
