/*
 * Base for bot states. Bot.Awake calls Initialize once to inject the owning Bot, its Airplane and
 * the AirplaneManager, followed by the OnInitialize hook. The Bot then drives the enter, exit and
 * per-step hooks, and calls OnEvaluate every GetEvaluationTime seconds.
 */
using UnityEngine;

public abstract class BotState : MonoBehaviour
{
    public Bot Bot { get; private set; }
    public Airplane MyAirplane { get; private set; }
    public AirplaneManager AirplaneManager { get; private set; }

    public void Initialize(Bot bot, Airplane myAirplane, AirplaneManager airplaneManager)
    {
        Bot = bot;
        MyAirplane = myAirplane;
        AirplaneManager = airplaneManager;
        OnInitialize();
    }

    // Initialized once
    public virtual void OnInitialize() { }

    public virtual void OnEnter(object args) { }

    public virtual void OnExit() { }

    public virtual void OnFixedUpdate() { }

    public virtual void OnEvaluate() { }

    public virtual float GetEvaluationTime()
    {
        return 0.2f; // 5 evaluation per second
    }
}
