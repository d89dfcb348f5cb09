/*
 * Defines a mission that succeeds when the player's kill total in the current game reaches a
 * target drawn at random by the meta class. It listens to kill events only between OnGameStart and
 * OnGameEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class KillMissionMeta : MissionMeta
{
    public override System.Type GetMissionClass()
    {
        return typeof(KillMission);
    }

    public override int GetMinClearCount()
    {
        return 5;
    }

    public override object GenerateParameters(int clearCount)
    {
        var parameters = new Dictionary<string, object>();

        // Gives 3 to 5, because the upper bound is excluded.
        int killCount = Random.Range(3, 6);
        parameters.Add("killCount", killCount);

        return parameters;
    }
}

public sealed class KillMission : MissionBase
{
    private int killCount = 10;

    public override void OnInitialize(object parameters)
    {
        var param = (Dictionary<string, object>) parameters;

        killCount = System.Convert.ToInt32(param["killCount"]);
    }

    public override string GetDescription()
    {
        return string.Format(@"Kill {0} Planes", killCount);
    }

    public override void OnGameStart()
    {
        GamePlayState.OnPlayerKillOther += HandleKillOther;
    }

    public override void OnGameEnd()
    {
        GamePlayState.OnPlayerKillOther -= HandleKillOther;
    }

    /// <summary>
    /// The killed plane is ignored and the check uses GamePlayState.Kills, so with killCount = 4
    /// the first event seen with a total of 4 or more succeeds.
    /// </summary>
    private void HandleKillOther(Airplane other)
    {
        if (IsFinished)
        {
            return;
        }

        if (GamePlayState.Kills >= killCount)
        {
            MarkAsAchieved();
        }
    }
}
