namespace ActionEngine
{
    /// <summary>
    /// Runs its actions in sequence a number of times (<see cref="SetLoops"/>; -1 repeats for ever).
    /// </summary>
    public sealed class RepeatAction : ActionBase
    {
        private readonly SequenceAction body;
        private int loops = 1;
        private int done;
        private float loopTime;

        internal RepeatAction(ActionBase[] actions)
        {
            body = new SequenceAction(actions);
        }

        /// <summary>
        /// Sets how many times the actions run; -1 (any negative number) repeats for ever.
        /// </summary>
        public RepeatAction SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        internal override void Reset()
        {
            base.Reset();
            body.Reset();
        }

        internal override void OnStart()
        {
            done = 0;
            loopTime = 0f;
        }

        internal override bool OnUpdate(ref float time)
        {
            while (loops < 0 || done < loops)
            {
                float before = time;
                bool loopFinished = body.Update(ref time);
                loopTime += before - time;
                if (!loopFinished)
                {
                    return false;
                }
                done++;
                body.Reset();
                bool tookNoTime = loopTime <= 0f;
                loopTime = 0f;
                // A loop for ever that takes no time would never end this step: go on next step.
                if (loops < 0 && tookNoTime)
                {
                    return false;
                }
            }
            return true;
        }

        internal override void OnComplete()
        {
            // A loop for ever ends with the loop under way; a counted one also runs the loops left.
            if (loops < 0)
            {
                body.Complete();
                return;
            }
            while (done < loops)
            {
                body.Complete();
                done++;
                if (done < loops)
                {
                    body.Reset();
                }
            }
        }
    }
}
