using System.Collections.Generic;

namespace ActionEngine
{
    /// <summary>
    /// An action made of other actions (a sequence or a parallel group).
    /// </summary>
    public abstract class GroupAction : ActionBase
    {
        protected readonly List<ActionBase> actions = new List<ActionBase>();

        internal GroupAction(ActionBase[] actions)
        {
            if (actions != null)
            {
                this.actions.AddRange(actions);
            }
        }

        /// <summary>
        /// Adds an action at the end of the group.
        /// </summary>
        public void AddAction(ActionBase action)
        {
            actions.Add(action);
        }

        internal override void Reset()
        {
            base.Reset();
            foreach (ActionBase action in actions)
            {
                action.Reset();
            }
        }
    }
}
