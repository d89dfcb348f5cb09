/*
 * Defines a mission that succeeds when the player avoids growing for a set number of seconds from
 * the start of the game; the meta class draws the duration at random. OnGameStart records the
 * start time, subscribes to grow events and starts a half-second polling coroutine on
 * GamePlayState. A grow inside the window stops the coroutine and fails the mission; otherwise the
 * coroutine reports success once the window has passed. OnGameEnd unsubscribes and stops the
 * coroutine.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class NoGrowMissionMeta : MissionMeta
{
    public override System.Type GetMissionClass()
    {
        return typeof(NoGrowMission);
    }

    public override int GetMinClearCount()
    {
        return 5;
    }

    public override object GenerateParameters(int clearCount)
    {
        var parameters = new Dictionary<string, object>();

        // The integer range excludes 20, giving 7 to 19.
        int seconds = Random.Range(7, 20);
        parameters.Add("seconds", seconds);

        return parameters;
    }
}

public sealed class NoGrowMission : MissionBase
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
        return string.Format("Avoid cubes for {0} seconds", seconds);
    }

    public override void OnGameStart()
    {
        GamePlayState.OnPlayerGrow += HandlePlayerGrow;
        startTime = Time.time;
        coroutine = GamePlayState.StartCoroutine(DoWatch());
    }

    public override void OnGameEnd()
    {
        GamePlayState.OnPlayerGrow -= HandlePlayerGrow;
        ClearCoroutine();
    }

    private System.Collections.IEnumerator DoWatch()
    {
        while (true)
        {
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

    private void HandlePlayerGrow()
    {
        if (IsFinished)
        {
            return;
        }

        // The null check lets a grow with no current player still reach the timing test.
        if (GamePlayState.CurrentPlayer != null && GamePlayState.CurrentPlayer.Airplane.Health.Invincible)
        {
            return; // allow if player is invincible.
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
}
