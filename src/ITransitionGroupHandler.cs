/// <summary>
/// Told by the TransitionGroup above it when the group is shown or hidden.
/// </summary>
public interface ITransitionGroupHandler
{
    void OnGroupShow();

    void OnGroupHide();
}
