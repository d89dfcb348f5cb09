/*
 * Defines a mission that succeeds once a set number of seconds, drawn at random by the meta class,
 * has passed since the game started. OnGameStart launches a half-second polling coroutine on
 * GamePlayState, and OnGameEnd stops it. A game that ends earlier therefore never reaches success
 * through this timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class TimeMissionMeta : MissionMeta
{
    public override System.Type GetMissionClass()
    {
        return typeof(TimeMission);
    }

    public override object GenerateParameters(int clearCount)
    {
        var parameters = new Dictionary<string, object>();

        // The integer range excludes 50, giving 25 to 49.
        int seconds = Random.Range(25, 50);
        parameters.Add("seconds", seconds);

        return parameters;
    }
}

public sealed class TimeMission : MissionBase
{
    private int seconds = 100;

    private Coroutine timerCoroutine;

    public override void OnInitialize(object parameters)
    {
        var param = (Dictionary<string, object>) parameters;

        this.seconds = System.Convert.ToInt32(param["seconds"]);
    }

    public override string GetDescription()
    {
        return string.Format(@"Survive for {0} seconds", seconds);
    }

    public override void OnGameStart()
    {
        timerCoroutine = GamePlayState.StartCoroutine(DoWatchTimer());
    }

    private IEnumerator DoWatchTimer()
    {
        // Runs during the StartCoroutine call, before the first yield, so start matches the moment
        // OnGameStart ran.
        var start = Time.time;

        while (true)
        {
            yield return new WaitForSeconds(0.5f);

            if ((Time.time - start) >= seconds)
            {
                // achieved.
                MarkAsAchieved();
                break;
            }
        }
    }

    public override void OnGameEnd()
    {
        if (timerCoroutine != null)
        {
            GamePlayState.StopCoroutine(timerCoroutine);
            timerCoroutine = null;
        }
    }
}
