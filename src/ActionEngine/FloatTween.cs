/*
 * Reads the float once in ReadStart, which fixes start and end, and then each Apply writes start +
 * (end - start) * t through the setter, so Apply before ReadStart writes 0.
 */
using System;

namespace ActionEngine
{
    /// <summary>
    /// Tweens a float read and written through a getter and a setter.
    /// </summary>
    internal sealed class FloatTween : TweenAction
    {
        private readonly Func<float> getter;
        private readonly Action<float> setter;
        private readonly float endValue;
        private float start;
        private float end;

        public FloatTween(Func<float> getter, Action<float> setter, float endValue, float duration,
            UnityEngine.Object target = null)
            : base(duration, target)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
        }

        internal override void ReadStart()
        {
            start = getter();
            // Relative: start 3 and endValue 2 give end 5, so t 0.5 writes 4.
            end = IsRelative ? start + endValue : endValue;
        }

        internal override void Apply(float t)
        {
            setter(start + (end - start) * t);
        }
    }
}
