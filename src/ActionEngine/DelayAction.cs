/*
 * Waits until TweenAction.HasReached accepts the elapsed seconds, then returns true and gives back
 * through time the seconds past the duration.
 */
namespace ActionEngine
{
    /// <summary>
    /// Waits for a number of seconds.
    /// </summary>
    internal sealed class DelayAction : ActionBase
    {
        private readonly float duration;
        private float elapsed;

        public DelayAction(float duration)
        {
            this.duration = duration;
        }

        internal override void OnStart()
        {
            elapsed = 0f;
        }

        internal override bool OnUpdate(ref float time)
        {
            elapsed += time;
            if (!TweenAction.HasReached(elapsed, duration))
            {
                return false;
            }
            // Duration 1, elapsed 0.9, time 0.25: elapsed becomes 1.15 and 0.15 is handed back.
            time = System.Math.Max(0f, elapsed - duration);
            return true;
        }

        internal override void OnComplete()
        {
            elapsed = duration;
        }
    }
}
