// Stand-in for Unity's UnityEngine.Events.UnityEvent and UnityEvent<T0> (runtime listeners only): not the real engine.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>An event with no argument whose listeners are added at run time.</summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        /// <summary>Adds a listener, called on every later Invoke.</summary>
        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        /// <summary>Calls the listeners in the order they were added.</summary>
        public void Invoke()
        {
            // A copy, so a listener that adds another does not change this call.
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    /// <summary>An event with one argument whose listeners are added at run time.</summary>
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        /// <summary>Adds a listener, called on every later Invoke.</summary>
        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        /// <summary>Calls the listeners in the order they were added.</summary>
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
