using System;
using UnityEngine;

namespace ActionEngine
{
    /// <summary>
    /// Tweens a Vector3 read and written through a getter and a setter. For Euler angles an absolute
    /// end turns each axis the short way round; a relative one adds to the start as it is.
    /// </summary>
    internal sealed class Vector3Tween : TweenAction
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3 endValue;
        private readonly bool isAngles;
        private Vector3 start;
        private Vector3 end;

        public Vector3Tween(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration,
            UnityEngine.Object target, bool isAngles = false)
            : base(duration, target)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.isAngles = isAngles;
        }

        internal override void ReadStart()
        {
            start = getter();
            if (IsRelative)
            {
                end = start + endValue;
            }
            else if (isAngles)
            {
                end = new Vector3(
                    start.x + DeltaAngle(start.x, endValue.x),
                    start.y + DeltaAngle(start.y, endValue.y),
                    start.z + DeltaAngle(start.z, endValue.z));
            }
            else
            {
                end = endValue;
            }
        }

        internal override void Apply(float t)
        {
            setter(Lerp(start, end, t));
        }

        /// <summary>
        /// The point at <paramref name="t"/> on the line from a to b (t is not clamped).
        /// </summary>
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        /// <summary>
        /// The shortest turn from one angle to another, in degrees from -180 to 180.
        /// </summary>
        private static float DeltaAngle(float from, float to)
        {
            float delta = (to - from) % 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }
    }
}
