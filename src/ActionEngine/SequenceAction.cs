using System.Collections.Generic;

namespace ActionEngine
{
    /// <summary>
    /// Runs its actions one after another; time left over by one goes to the next in the same step.
    /// </summary>
    public sealed class SequenceAction : ActionBase
    {
        private readonly List<ActionBase> actions = new List<ActionBase>();
        private int index;

        internal SequenceAction(ActionBase[] actions)
        {
            if (actions != null)
            {
                this.actions.AddRange(actions);
            }
        }

        /// <summary>
        /// Appends an action at the end of the sequence.
        /// </summary>
        public SequenceAction AddAction(ActionBase action)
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

        internal override void OnStart()
        {
            index = 0;
        }

        internal override bool OnUpdate(ref float time)
        {
            while (index < actions.Count)
            {
                if (!actions[index].Update(ref time))
                {
                    return false;
                }
                index++;
            }
            return true;
        }

        internal override void OnComplete()
        {
            while (index < actions.Count)
            {
                actions[index].Complete();
                index++;
            }
        }
    }
}
