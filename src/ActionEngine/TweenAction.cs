using System;

namespace ActionEngine
{
    /// <summary>
    /// Moves a value from the one it reads when it starts to an end value over a duration, along an
    /// easing curve (linear unless <see cref="SetEasing"/> says otherwise).
    /// </summary>
    public abstract class TweenAction : ActionBase
    {
        /// <summary>
        /// Time that counts as the end already, so float sums of frame times end on the right frame.
        /// </summary>
        private const float Epsilon = 0.0001f;

        private readonly float duration;
        private readonly UnityEngine.Object target;
        private Easings easing = Easings.Linear;
        private float elapsed;

        internal TweenAction(float duration, UnityEngine.Object target)
        {
            this.duration = duration;
            this.target = target;
        }

        /// <summary>
        /// True when the end value is the start value plus the given value.
        /// </summary>
        internal bool IsRelative { get; private set; }

        /// <summary>
        /// Sets the easing curve; returns this tween.
        /// </summary>
        public TweenAction SetEasing(Easings easing)
        {
            this.easing = easing;
            return this;
        }

        /// <summary>
        /// Makes the given value an offset from the start value; returns this tween.
        /// </summary>
        public TweenAction SetRelative(bool isRelative)
        {
            IsRelative = isRelative;
            return this;
        }

        /// <summary>
        /// True once <paramref name="elapsed"/> seconds cover <paramref name="duration"/>.
        /// </summary>
        internal static bool HasReached(float elapsed, float duration)
        {
            return elapsed >= duration - Epsilon;
        }

        internal override void OnStart()
        {
            elapsed = 0f;
            if (!IsTargetGone())
            {
                ReadStart();
            }
        }

        internal override bool OnUpdate(ref float time)
        {
            elapsed += time;
            bool finished = HasReached(elapsed, duration);
            if (!IsTargetGone())
            {
                Apply(finished ? 1f : Ease(easing, elapsed / duration));
            }
            if (!finished)
            {
                return false;
            }
            time = Math.Max(0f, elapsed - duration);
            return true;
        }

        internal override void OnComplete()
        {
            elapsed = duration;
            if (!IsTargetGone())
            {
                Apply(1f);
            }
        }

        /// <summary>
        /// Reads the start value and works out the end value.
        /// </summary>
        internal abstract void ReadStart();

        /// <summary>
        /// Sets the value at progress <paramref name="t"/> (0 start, 1 end; an easing may overshoot).
        /// </summary>
        internal abstract void Apply(float t);

        private bool IsTargetGone()
        {
            // The object the tween moves was destroyed: the tween runs on, touching nothing.
            return !ReferenceEquals(target, null) && target == null;
        }

        private static float Ease(Easings easing, float t)
        {
            switch (easing)
            {
                case Easings.QuadIn:
                    return t * t;
                case Easings.QuadOut:
                    return t * (2f - t);
                case Easings.QuartIn:
                    return t * t * t * t;
                case Easings.BackOut:
                    const float s = 1.70158f;
                    float u = t - 1f;
                    return u * u * ((s + 1f) * u + s) + 1f;
                default:
                    return t;
            }
        }
    }
}
