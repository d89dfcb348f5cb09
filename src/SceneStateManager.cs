/*
 * Finds every SceneState among its children, active or not, and registers each one under its class
 * name. It keeps one of them current and forwards FixedUpdate and Update to it.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class SceneStateManager : MonoBehaviour
{
    private readonly Dictionary<string, SceneState> states = new Dictionary<string, SceneState>();

    private SceneState currentState;
    public SceneState CurrentState
    {
        get { return currentState; }
    }

    private void Awake()
    {
        foreach (var state in GetComponentsInChildren<SceneState>(true))
        {
            state.Initialize(this);
            // Dictionary.Add throws if two child states share a class name.
            states.Add(state.GetType().Name, state);
        }
    }

    public void SetState<T>(object args = null)
    {
        var stateName = typeof (T).Name;
        var nextState = FindState(stateName);
        SetState(nextState, args);
    }

    public SceneState FindState(string stateName)
    {
        // An unknown name throws KeyNotFoundException rather than returning null.
        return states[stateName];
    }

    public void SetState(SceneState nextState, object args)
    {
        if (currentState != null)
        {
            currentState.OnExit();
        }

        // The old state's OnExit runs while it is still current, and passing null leaves no state
        // active.
        currentState = nextState;

        if (currentState != null)
        {
            currentState.OnEnter(args);
        }
    }

    private void FixedUpdate()
    {
        if (currentState != null)
        {
            currentState.OnFixedUpdate();
        }
    }

    void Update()
    {
        if (currentState != null)
        {
            currentState.OnUpdate();
        }
    }
}
