namespace ActionEngine
{
    /// <summary>
    /// Runs its actions one after another; time left over by one goes to the next in the same step.
    /// </summary>
    public sealed class SequenceAction : GroupAction
    {
        private int index;

        internal SequenceAction(ActionBase[] actions) : base(actions)
        {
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
