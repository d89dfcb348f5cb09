using System;
using UnityEngine;

namespace ActionEngine
{
    /// <summary>
    /// Shakes a Vector3 around the value it reads when it starts: it moves between random offsets of
    /// up to <c>strength</c> on each axis, <c>vibrato</c> of them a second, shrinking as time runs
    /// out, and ends at the start value.
    /// </summary>
    internal sealed class ShakeAction : ActionBase
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3 strength;
        private readonly float duration;
        private readonly float stepLength;
        private Vector3 start;
        private float elapsed;
        private int step;
        private Vector3 from;
        private Vector3 to;

        public ShakeAction(Func<Vector3> getter, Action<Vector3> setter, Vector3 strength, float vibrato,
            float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.strength = strength;
            this.duration = duration;
            stepLength = vibrato > 0f ? 1f / vibrato : duration;
        }

        internal override void OnStart()
        {
            start = getter();
            elapsed = 0f;
            step = 0;
            from = Vector3.zero;
            to = OffsetAt(stepLength);
        }

        internal override bool OnUpdate(ref float time)
        {
            elapsed += time;
            if (TweenAction.HasReached(elapsed, duration) || stepLength <= 0f)
            {
                setter(start);
                time = Math.Max(0f, elapsed - duration);
                return true;
            }
            int current = (int)(elapsed / stepLength);
            while (step < current)
            {
                step++;
                from = to;
                to = OffsetAt((step + 1) * stepLength);
            }
            float t = (elapsed - step * stepLength) / stepLength;
            setter(start + Vector3Tween.Lerp(from, to, t));
            return false;
        }

        internal override void OnComplete()
        {
            setter(start);
        }

        /// <summary>
        /// A random offset for the given time, shrinking to zero at the end of the shake.
        /// </summary>
        private Vector3 OffsetAt(float time)
        {
            float fade = Math.Max(0f, 1f - time / duration);
            return new Vector3(
                UnityEngine.Random.Range(-strength.x, strength.x) * fade,
                UnityEngine.Random.Range(-strength.y, strength.y) * fade,
                UnityEngine.Random.Range(-strength.z, strength.z) * fade);
        }
    }
}
