// Stand-in for Unity's UnityEngine.Events.UnityAction delegates (UI callbacks): not the real engine.
namespace UnityEngine.Events
{
    /// <summary>A callback with no argument, as a UnityEvent listener.</summary>
    public delegate void UnityAction();

    /// <summary>A callback with one argument, as a UnityEvent&lt;T0&gt; listener.</summary>
    public delegate void UnityAction<T0>(T0 arg0);
}
