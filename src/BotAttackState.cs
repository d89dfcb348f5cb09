/*
 * Bot state that chases and shoots at one target airplane, given as the state argument. On entry
 * it wakes follow and wander steering and sets an attack deadline 5 to 10 s ahead. It also starts
 * a coroutine that alternates chasing with short breaks. Each evaluation does one of three things:
 * it returns to the default state if the target is gone, toggles shooting by aim angle, or
 * switches to rest once the deadline passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class BotAttackState : BotState
{
    private SteeringFollow follow;
    private SteeringWander wander;
    private Airplane target;
    private float maxAttackTime;
    private Coroutine followCoroutine;

    public override void OnInitialize()
    {
        follow = Bot.GetComponent<SteeringFollow>();
        wander = Bot.GetComponent<SteeringWander>();
    }

    public override void OnEnter(object args)
    {
        follow.WakeUp();
        wander.WakeUp();

        wander.maxVelocity = 5f; // Reset

        maxAttackTime = Time.time + UnityEngine.Random.Range(5f, 10f);

        // args must be an Airplane or null; any other type throws InvalidCastException.
        target = (Airplane)args;

        followCoroutine = StartCoroutine(FollowTarget());
    }

    private IEnumerator FollowTarget()
    {
        while (true)
        {
            float followTime = UnityEngine.Random.Range(2f, 3f);
            follow.target = target.transform;
            yield return new WaitForSeconds(followTime);

            float avoidTime = UnityEngine.Random.Range(0.2f, 0.4f);
            // The target is cleared for 0.2 to 0.4 s after each 2 to 3 s chase.
            follow.target = null;
            yield return new WaitForSeconds(avoidTime);
        }
    }

    public override void OnExit()
    {
        if (followCoroutine != null)
        {
            StopCoroutine(followCoroutine);
            followCoroutine = null;
        }

        // Stopping here means leaving this state for any reason leaves the airplane not firing.
        MyAirplane.ShooterController.StopShoot();
    }

    public override void OnEvaluate()
    {
        if (target == null || target.Killed)
        {
            Bot.SetState<BotDefaultState>();
            return;
        }

        UpdateShoot();

        if (Time.time >= maxAttackTime)
        {
            Bot.SetState<BotRestState>();
            return;
        }
    }

    private void UpdateShoot()
    {
        Vector2 targetVector = target.Position - MyAirplane.Position;
        // A dot product of 0.5 or more between unit vectors means the target is within 60 degrees
        // of the nose.
        bool needShoot = Vector2.Dot(
            targetVector.normalized,
            MyAirplane.Forward.normalized) >= 0.5f;

        // StartShoot and StopShoot are called only when the wanted state differs from the current
        // one.
        if (MyAirplane.ShooterController.IsShooting != needShoot)
        {
            if (needShoot)
            {
                MyAirplane.ShooterController.StartShoot();
            }
            else
            {
                MyAirplane.ShooterController.StopShoot();
            }
        }
    }
}
