using UnityEngine;

/// <summary>
/// A component with test buttons that the editor shows (the example's "press" command): their
/// labels, and what a press of one does.
/// </summary>
public abstract class TestableBehavior : MonoBehaviour
{
    /// <summary>
    /// The button labels, in order.
    /// </summary>
    public abstract string[] GetButtons();

    /// <summary>
    /// Runs the button at buttonIndex in GetButtons().
    /// </summary>
    public abstract void HandleButton(int buttonIndex);
}
