using System;

namespace ActionEngine
{
    /// <summary>
    /// Runs its actions together; it finishes when the last of them has finished.
    /// </summary>
    public sealed class ParallelAction : GroupAction
    {
        internal ParallelAction(ActionBase[] actions) : base(actions)
        {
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
