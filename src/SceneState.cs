/*
 * Base class for one screen state. SceneStateManager calls Initialize once in its Awake, then
 * calls OnEnter and OnExit as states switch and forwards its per-frame updates to the current
 * state. The default OnEnter and OnExit show and hide the linked canvas, so an override keeps that
 * behavior only by calling base.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public abstract class SceneState : MonoBehaviour
{
    [SerializeField]
    private CanvasBase connectedCanvas;

    public SceneStateManager StateContext { get; private set; }
    public CanvasBase ConnectedCanvas
    {
        get { return connectedCanvas; }
    }

    public bool IsActiveState
    {
        // Throws NullReferenceException if read before Initialize has set StateContext.
        get { return StateContext.CurrentState == this; }
    }

    public void Initialize(SceneStateManager sceneContext)
    {
        StateContext = sceneContext;
        OnInitialize();
    }

    public virtual void OnInitialize()
    {
    }

    public virtual void OnEnter(object args)
    {
        if (connectedCanvas != null)
        {
            connectedCanvas.SetVisible(true);
        }
    }

    public virtual void OnExit()
    {
        if (connectedCanvas != null)
        {
            connectedCanvas.SetVisible(false);
        }
    }

    public virtual void OnFixedUpdate() { }

    public virtual void OnUpdate() { }
}
