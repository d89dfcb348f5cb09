/*
 * Invokes the callback and reports done on its first update, passing time on unspent; OnComplete
 * invokes it as well, and a null callback is skipped.
 */
using System;

namespace ActionEngine
{
    /// <summary>
    /// Runs a callback once, taking no time.
    /// </summary>
    internal sealed class ScriptAction : ActionBase
    {
        private readonly Action script;

        public ScriptAction(Action script)
        {
            this.script = script;
        }

        internal override bool OnUpdate(ref float time)
        {
            script?.Invoke();
            return true;
        }

        internal override void OnComplete()
        {
            script?.Invoke();
        }
    }
}
