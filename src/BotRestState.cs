/*
 * Bot state that wanders for a random 1 to 3 s, then returns to BotDefaultState.
 */
using UnityEngine;

public sealed class BotRestState : BotState
{
    private SteeringWander wander;
    private float endOfRestTime;

    public override void OnInitialize()
    {
        wander = Bot.GetComponent<SteeringWander>();
    }

    public override void OnEnter(object args)
    {
        wander.WakeUp();

        endOfRestTime = Time.time + UnityEngine.Random.Range(1f, 3f);
    }

    public override void OnFixedUpdate()
    {
        // Checked every physics step, not at the evaluation interval, so the rest ends within one
        // step of its deadline.
        if (Time.time >= endOfRestTime)
        {
            Bot.SetState<BotDefaultState>();
        }
    }
}
