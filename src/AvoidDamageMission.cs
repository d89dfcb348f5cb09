/*
 * Defines a mission that succeeds when the player takes no damage for a set number of seconds
 * after the game starts. The meta class draws that number at random and stores it in a dictionary,
 * which OnInitialize reads back before the game. OnGameStart records the start time, subscribes to
 * damage and starts a half-second polling coroutine on GamePlayState. Damage inside the window
 * stops the coroutine and fails the mission; otherwise the coroutine reports success once the
 * window has passed. OnGameEnd removes both the subscription and the coroutine.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class AvoidDamageMissionMeta : MissionMeta
{
    public override System.Type GetMissionClass()
    {
        return typeof(AvoidDamageMission);
    }

    public override object GenerateParameters(int clearCount)
    {
        var parameters = new Dictionary<string, object>();

        // Integer Random.Range excludes the upper bound, so this yields 15 to 29.
        int seconds = Random.Range(15, 30);
        parameters.Add("seconds", seconds);

        return parameters;
    }
}

public sealed class AvoidDamageMission : MissionBase
{
    private int seconds = 10;

    private float startTime;
    private Coroutine coroutine;

    public override void OnInitialize(object parameters)
    {
        var param = (Dictionary<string, object>) parameters;

        this.seconds = System.Convert.ToInt32(param["seconds"]);
    }

    public override string GetDescription()
    {
        return string.Format("No damage for {0} seconds", seconds);
    }

    public override void OnGameStart()
    {
        GamePlayState.OnPlayerDamaged += HandleDamaged;
        startTime = Time.time;
        coroutine = GamePlayState.StartCoroutine(DoWatch());
    }

    public override void OnGameEnd()
    {
        GamePlayState.OnPlayerDamaged -= HandleDamaged;
        ClearCoroutine();
    }

    private System.Collections.IEnumerator DoWatch()
    {
        while (true)
        {
            // Because the check runs only every half second, success can be reported up to about
            // half a second after the window closes.
            yield return new WaitForSeconds(0.5f);

            // reach to achievement seconds while game has not finished yet.
            if (Time.time - startTime >= seconds && !IsFinished)
            {
                MarkAsAchieved();

                // exit coroutine.
                break;
            }
        }
    }

    private void HandleDamaged(float health, Airplane attacker)
    {
        if (IsFinished)
        {
            return;
        }

        if (Time.time - startTime < seconds)
        {
            // in avoid duration.
            ClearCoroutine();
            MarkAsFailed();
        }
    }

    private void ClearCoroutine()
    {
        if (coroutine != null)
        {
            GamePlayState.StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    private void HandlePlayerDeath()
    {
        if (IsFinished)
        {
            return;
        }

        MarkAsFailed();
    }
}
