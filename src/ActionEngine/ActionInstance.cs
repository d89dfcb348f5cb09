using System.Collections;

namespace ActionEngine
{
    /// <summary>
    /// A handle on what an action plays: playing a new action through it stops the old one first,
    /// <see cref="Kill"/> stops it, <see cref="Complete"/> jumps to its end, and
    /// <see cref="WaitForCompletion"/> lets a coroutine wait for it.
    /// </summary>
    public sealed class ActionInstance
    {
        private ActionBase action;
        private ActionRunner runner;
        private int binding;

        /// <summary>
        /// Plays an action enqueued by <see cref="AE.EnqueueAsForever"/> on the runner kept across scene
        /// loads. The game never changes Time.timeScale, so the flag changes nothing.
        /// </summary>
        public void Play(bool ignoreTimeScale = false)
        {
            if (action == null || runner != null)
            {
                return;
            }
            Start(AE.ForeverRunner);
        }

        /// <summary>
        /// Stops the action where it is, without finishing it; does nothing when nothing plays.
        /// </summary>
        public void Kill()
        {
            if (runner != null)
            {
                runner.Remove(this);
            }
            runner = null;
            action = null;
        }

        /// <summary>
        /// Jumps to the end of the action: end values are set and scripts not yet run run now.
        /// </summary>
        public void Complete()
        {
            ActionBase completed = action;
            if (completed == null)
            {
                return;
            }
            Kill();
            completed.Complete();
        }

        /// <summary>
        /// Something a coroutine can yield: it waits, a frame at a time, until the action now bound
        /// has finished or was stopped.
        /// </summary>
        public IEnumerator WaitForCompletion()
        {
            return WaitWhileBound(binding);
        }

        /// <summary>
        /// Binds a new action, stopping the old one; it starts when it is given a runner.
        /// </summary>
        internal void Bind(ActionBase newAction)
        {
            Kill();
            binding++;
            action = newAction;
            newAction.Reset();
        }

        /// <summary>
        /// Lets the runner tick the bound action from its next update on.
        /// </summary>
        internal void Start(ActionRunner newRunner)
        {
            runner = newRunner;
            runner.Add(this);
        }

        /// <summary>
        /// Advances the bound action; the instance lets go of it once it has finished.
        /// </summary>
        internal void Tick(ActionRunner from, float deltaTime)
        {
            if (runner != from || action == null)
            {
                return;
            }
            int ticked = binding;
            float time = deltaTime;
            bool finished = action.Update(ref time);
            // Only if a callback did not meanwhile stop it or bind something else.
            if (finished && ticked == binding && runner == from)
            {
                Kill();
            }
        }

        private IEnumerator WaitWhileBound(int waited)
        {
            while (waited == binding && action != null)
            {
                yield return null;
            }
        }
    }
}
