/*
 * Defines a mission that succeeds once the player's health has increased a set number of times in
 * one game. The meta class picks the target at random. OnGameStart zeroes the counter and
 * subscribes to health-increase events, and OnGameEnd unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class HeartBoxMissionMeta : MissionMeta
{
    public override System.Type GetMissionClass()
    {
        return typeof(HeartBoxMission);
    }

    public override object GenerateParameters(int clearCount)
    {
        var parameters = new Dictionary<string, object>();

        // The integer range excludes 10, so the target is 5 to 9.
        int count = Random.Range(5, 10);
        parameters.Add("count", count);

        return parameters;
    }
}

public sealed class HeartBoxMission : MissionBase
{
    private int count = 5;

    private int healthGain;

    public override void OnInitialize(object parameters)
    {
        var param = (Dictionary<string, object>) parameters;

        count = System.Convert.ToInt32(param["count"]);
    }

    public override string GetDescription()
    {
        return string.Format("Get {0} green cubes", count);
    }

    public override void OnGameStart()
    {
        healthGain = 0;
        GamePlayState.OnPlayerHealthIncreased += HandleHealthIncreased;
    }

    public override void OnGameEnd()
    {
        GamePlayState.OnPlayerHealthIncreased -= HandleHealthIncreased;
    }

    private void HandleHealthIncreased()
    {
        if (IsFinished)
        {
            return;
        }

        // Counts events, not health points: with count = 5, the fifth increase reaches the target.
        healthGain += 1;

        if (healthGain >= count)
        {
            MarkAsAchieved();
        }
    }
}
