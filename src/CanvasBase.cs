using UnityEngine;

[RequireComponent(typeof(TransitionGroup))]
public abstract class CanvasBase : MonoBehaviour
{
    TransitionGroup transitionGroup;
    bool isAwaken;


    /// <summary>
    /// CanvasStack that this Canvas belongs to.
    /// </summary>
    public CanvasStack CanvasStack { get; private set; }

    /// <summary>
    /// INTERNAL METHOD
    /// </summary>
    public void __SetCanvasStack(CanvasStack stack)
    {
        CanvasStack = stack;
    }

    void Awake()
    {
        // SetVisible may be called before Awake, for instance by the stack, so initialisation is
        // guarded to run once from either path.
        EnsureAwake();
        OnAwake();
    }

    void Start()
    {
        OnStart();
    }

    void EnsureAwake()
    {
        if (isAwaken)
            return;
        isAwaken = true;

        transitionGroup = GetComponent<TransitionGroup>();
    }

    /// <summary>
    /// Shows or hides the Canvas.
    /// </summary>
    public void SetVisible(bool visible)
    {
        EnsureAwake();

        // Hooks run after the transition group changes, and they fire even when the visibility is
        // already the same.
        transitionGroup.SetVisible(visible, true);
        if (visible)
            OnShow();
        else
            OnHide();
    }

    /// <summary>
    /// The default entry point; same as MonoBehaviour.Awake.
    /// </summary>
    protected virtual void OnAwake()
    {
    }

    /// <summary>
    /// The same as MonoBehaviour.Start.
    /// </summary>
    protected virtual void OnStart()
    {
    }

    /// <summary>
    /// The entry point on showing the Canvas.
    /// Concrete Canvas can contain its own logic.
    /// </summary>
    protected virtual void OnShow()
    {
    }

    /// <summary>
    /// The entry point on hiding the Canvas.
    /// Concrete Canvas can contain its own logic.
    /// </summary>
    protected virtual void OnHide()
    {
    }
}
