using UnityEngine;

namespace ActionEngine
{
    /// <summary>
    /// Tweens of engine objects: positions, rotations (Euler angles), scales, UI rectangles, the
    /// camera's field of view and a canvas group's alpha.
    /// </summary>
    public static class ActionExtensions
    {
        /// <summary>
        /// Moves the transform's world position.
        /// </summary>
        public static TweenAction AEMove(this Transform transform, Vector3 position, float duration)
        {
            return new Vector3Tween(() => transform.position, v => transform.position = v, position, duration,
                transform);
        }

        /// <summary>
        /// Moves the transform's world y only; x and z stay free for other tweens.
        /// </summary>
        public static TweenAction AEMoveY(this Transform transform, float y, float duration)
        {
            return new FloatTween(() => transform.position.y, v =>
            {
                Vector3 position = transform.position;
                position.y = v;
                transform.position = position;
            }, y, duration, transform);
        }

        /// <summary>
        /// Moves the transform's local position.
        /// </summary>
        public static TweenAction AELocalMove(this Transform transform, Vector3 position, float duration)
        {
            return new Vector3Tween(() => transform.localPosition, v => transform.localPosition = v, position,
                duration, transform);
        }

        /// <summary>
        /// Turns the transform's world Euler angles.
        /// </summary>
        public static TweenAction AERotate(this Transform transform, Vector3 eulerAngles, float duration)
        {
            return new Vector3Tween(() => transform.eulerAngles, v => transform.eulerAngles = v, eulerAngles,
                duration, transform, isAngles: true);
        }

        /// <summary>
        /// Turns the transform's local Euler angles.
        /// </summary>
        public static TweenAction AELocalRotate(this Transform transform, Vector3 eulerAngles, float duration)
        {
            return new Vector3Tween(() => transform.localEulerAngles, v => transform.localEulerAngles = v,
                eulerAngles, duration, transform, isAngles: true);
        }

        /// <summary>
        /// Scales the transform to the same scale on every axis.
        /// </summary>
        public static TweenAction AEScale(this Transform transform, float scale, float duration)
        {
            return transform.AEScale(Vector3.one * scale, duration);
        }

        /// <summary>
        /// Scales the transform's local scale.
        /// </summary>
        public static TweenAction AEScale(this Transform transform, Vector3 scale, float duration)
        {
            return new Vector3Tween(() => transform.localScale, v => transform.localScale = v, scale, duration,
                transform);
        }

        /// <summary>
        /// Moves the rectangle's anchored position.
        /// </summary>
        public static TweenAction AEAnchorPos(this RectTransform rectTransform, Vector2 position, float duration)
        {
            return new Vector3Tween(() => rectTransform.anchoredPosition, v => rectTransform.anchoredPosition = v,
                position, duration, rectTransform);
        }

        /// <summary>
        /// Resizes the rectangle's width.
        /// </summary>
        public static TweenAction AESizeDeltaX(this RectTransform rectTransform, float width, float duration)
        {
            return new FloatTween(() => rectTransform.sizeDelta.x,
                v => rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, v), width, duration,
                rectTransform);
        }

        /// <summary>
        /// Changes the camera's field of view.
        /// </summary>
        public static TweenAction AEFov(this Camera camera, float fieldOfView, float duration)
        {
            return new FloatTween(() => camera.fieldOfView, v => camera.fieldOfView = v, fieldOfView, duration,
                camera);
        }

        /// <summary>
        /// Fades the canvas group's alpha.
        /// </summary>
        public static TweenAction AEFade(this CanvasGroup canvasGroup, float alpha, float duration)
        {
            return new FloatTween(() => canvasGroup.alpha, v => canvasGroup.alpha = v, alpha, duration,
                canvasGroup);
        }
    }
}
