/// <summary>
/// One queued message for Toast: the text and the number of seconds it stays visible.
/// </summary>
public sealed class ToastMessage
{
    public string message;
    public float duration = 0.5f;
}
