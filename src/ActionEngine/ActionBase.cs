namespace ActionEngine
{
    /// <summary>
    /// Something that runs over time on a runner: a tween, a delay, a script, or a group of actions.
    /// An action starts on its first update, so a tween reads its start value only then.
    /// </summary>
    public abstract class ActionBase
    {
        private bool started;
        private bool finished;

        /// <summary>
        /// Puts the action back to "not started", so it can run again (a repeat does this each loop).
        /// </summary>
        internal virtual void Reset()
        {
            started = false;
            finished = false;
        }

        /// <summary>
        /// Advances the action by <paramref name="time"/> seconds and tells whether it has finished.
        /// When it finishes, <paramref name="time"/> is left holding the time it did not use.
        /// </summary>
        internal bool Update(ref float time)
        {
            if (finished)
            {
                return true;
            }
            EnsureStarted();
            finished = OnUpdate(ref time);
            if (!finished)
            {
                time = 0f;
            }
            return finished;
        }

        /// <summary>
        /// Jumps to the end: end values are set and scripts that have not run yet run now.
        /// </summary>
        internal void Complete()
        {
            if (finished)
            {
                return;
            }
            EnsureStarted();
            finished = true;
            OnComplete();
        }

        /// <summary>
        /// Called once when the action starts, before its first update.
        /// </summary>
        internal virtual void OnStart()
        {
        }

        /// <summary>
        /// Advances the started action; returns true when it has finished, with the unused time in
        /// <paramref name="time"/>.
        /// </summary>
        internal abstract bool OnUpdate(ref float time);

        /// <summary>
        /// Brings the started action to its end at once.
        /// </summary>
        internal abstract void OnComplete();

        private void EnsureStarted()
        {
            if (!started)
            {
                started = true;
                OnStart();
            }
        }
    }
}
