/*
 * Runs a state machine for an AI-controlled airplane. Awake collects every BotState component
 * under the object, keys each one by its type name, and injects the bot, its Airplane and the
 * shared AirplaneManager. SetState exits the old state, resets steering and enters the new one.
 * FixedUpdate then calls the state's per-step hook and, once its evaluation interval has elapsed,
 * its OnEvaluate.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class Bot : MonoBehaviour
{
    public bool toDefaultStateOnStart;

    private readonly Dictionary<string, BotState> states = new Dictionary<string, BotState>();

    private BotState currentState;
    private SteeringController steeringController;
    private SteeringAvoidance avoidance;
    private float lastEvaluationTime;

    void Awake()
    {
        BotState[] botStates = GetComponentsInChildren<BotState>(includeInactive: true);
        Airplane myAirplane = GetComponent<Airplane>();
        AirplaneManager airplaneManager = ServiceLocator.GetService<AirplaneManager>();
        foreach (BotState botState in botStates)
        {
            // Keyed by class name, so each BotState type may appear only once; a second one makes
            // Dictionary.Add throw.
            states.Add(botState.GetType().Name, botState);
            botState.Initialize(
                bot: this,
                myAirplane: myAirplane,
                airplaneManager: airplaneManager);
        }

        steeringController = GetComponent<SteeringController>();
        avoidance = GetComponent<SteeringAvoidance>();
    }

    void Start()
    {
        if (toDefaultStateOnStart)
        {
            SetState<BotDefaultState>();
        }
    }

    public void SetState<T>(object args = null) where T : BotState
    {
        BotState state = GetState(typeof(T).Name);
        SetState(state, args);
    }

    private BotState GetState(string stateName)
    {
        return states[stateName];
    }

    public void SetState(BotState state, object args = null)
    {
        if (currentState != null)
        {
            currentState.OnExit();
        }

        // Runs before OnEnter, so the entering state's WakeUp calls come after this reset.
        steeringController.SleepAllBehaviors();

        avoidance.sleep = false; // Don't sleep this behavior at any case.

        // Restarting the timer means a state entered from FixedUpdate is not evaluated in that
        // same step; with the default 0.2 s interval, its first OnEvaluate comes about 0.2 s
        // later.
        lastEvaluationTime = Time.time;

        currentState = state;
        if (currentState != null)
        {
            currentState.OnEnter(args);
        }
    }

    void FixedUpdate()
    {
        if (currentState != null)
        {
            currentState.OnFixedUpdate();

            UpdateEvaluation();
        }
    }

    void UpdateEvaluation()
    {
        if (currentState == null)
        {
            return;
        }

        float evaluationTime = currentState.GetEvaluationTime();
        if ((Time.time - lastEvaluationTime) >= evaluationTime)
        {
            currentState.OnEvaluate();

            lastEvaluationTime = Time.time;
        }
    }
}
