using System;
using System.Collections.Generic;

namespace ActionEngine
{
    /// <summary>
    /// Runs its actions together; it finishes when the last of them has finished.
    /// </summary>
    public sealed class ParallelAction : ActionBase
    {
        private readonly List<ActionBase> actions = new List<ActionBase>();

        internal ParallelAction(ActionBase[] actions)
        {
            if (actions != null)
            {
                this.actions.AddRange(actions);
            }
        }

        /// <summary>
        /// Adds an action that runs together with the others.
        /// </summary>
        public ParallelAction AddAction(ActionBase action)
        {
            actions.Add(action);
            return this;
        }

        internal override void Reset()
        {
            base.Reset();
            foreach (ActionBase action in actions)
            {
                action.Reset();
            }
        }

        internal override bool OnUpdate(ref float time)
        {
            bool allFinished = true;
            float left = time;
            // A for loop over the count, so an action added by a callback meanwhile is safe.
            for (int i = 0; i < actions.Count; i++)
            {
                float t = time;
                if (actions[i].Update(ref t))
                {
                    left = Math.Min(left, t);
                }
                else
                {
                    allFinished = false;
                }
            }
            if (allFinished)
            {
                time = left;
            }
            return allFinished;
        }

        internal override void OnComplete()
        {
            for (int i = 0; i < actions.Count; i++)
            {
                actions[i].Complete();
            }
        }
    }
}
