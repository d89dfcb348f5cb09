/*
 * Default bot state: it wanders, and on each evaluation it asks the finder for the closest
 * airplane ahead within closeDistance. If one is found, the bot switches to BotAttackState with
 * that airplane as the target. A cyan gizmo shows the search radius.
 */
using UnityEngine;

public sealed class BotDefaultState : BotState
{
    public float closeDistance = 50f;

    private SteeringWander wander;

    public override void OnInitialize()
    {
        wander = Bot.GetComponent<SteeringWander>();
    }

    public override void OnEnter(object args)
    {
        wander.WakeUp();
    }

    public override void OnEvaluate()
    {
        Vector2 position = MyAirplane.transform.position.ToVec2();
        Airplane targetAirplane = AirplaneManager.Finder.FindClosestOne(
            position,
            closeDistance,
            FilterAirplaneAhead);

        if (targetAirplane != null)
        {
            Bot.SetState<BotAttackState>(targetAirplane);
            return;
        }
    }

    private bool FilterAirplaneAhead(Airplane target)
    {
        if (target == MyAirplane)
        {
            return false;
        }

        // A dot of at least 0 means the target is no more than 90 degrees off the nose; only the
        // sign matters, so Forward need not be normalized.
        return Vector2.Dot(
            (target.Position - MyAirplane.Position).normalized,
            MyAirplane.Forward) >= 0f;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, closeDistance);
    }
}
