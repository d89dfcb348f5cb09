/*
 * Holds designer-set kill messages and a rank table built at Awake. The table lists 7 rank classes
 * with 4 levels each, in rising point order. The rank lookups, progress, next rank and difficulty
 * all read it by position. PickKillMessages returns a random message whose inclusive kill range
 * covers a given count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public sealed class KillMessage
{
    public int minKills = 1;
    public int maxKills = 1;
    public string message = "Wow!";
    public KillMessageColor color;

    public Color GetColor()
    {
        switch (color)
        {
            case KillMessageColor.Yellow:
                return new Color(1f, 1f, 0f);
            case KillMessageColor.Red:
                return new Color(1f, 0.45f, 0.07f);
            default: // White
                return new Color(1f, 1f, 1f);
        }
    }
}

public sealed class DataManager : MonoBehaviour
{
    [Header("Properties")]
    public List<KillMessage> killMessages = new List<KillMessage>();

    // Auto-generated
    [Header("Auto-generated")]
    public List<RankData> rankDataList = new List<RankData>(); // default order

    private readonly List<KillMessage> tempKillMessages = new List<KillMessage>(10);

    void Awake()
    {
        GenerateRankData();
    }

    void GenerateRankData()
    {
        rankDataList.Clear();

        int minRankPoint = 0;
        int classCount = 7;
        int avgPointPerGame = RewardCalculator.GetAvgPointPerGame();
        for (int j = 0; j < classCount; j++) // copper, bronze, ...
        {
            // Levels run from 4 down to 1 within a class, so level 1 is the top of each class.
            for (int i = 4; i >= 1; i--) // 4, 3, 2, 1
            {
                RankData rankData = new RankData()
                {
                    minRankPoint = minRankPoint,
                    rankClass = (RankClass)j,
                    rankLevel = i,
                };

                rankDataList.Add(rankData);

                // Each entry adds 15 games' worth of points; with 10 points per game, minimums go
                // 0, 150, 300 and so on, reaching 4050 at the 28th entry.
                minRankPoint += avgPointPerGame * 15;
            }
        }
    }

    public RankData GetRank(int rankPoint)
    {
        // Scans from the highest rank down and returns the first whose minimum is reached; points
        // below every minimum fall back to the first entry.
        for (int i = rankDataList.Count - 1; i >= 0; i--)
        {
            RankData rankData = rankDataList[i];
            if (rankPoint >= rankData.minRankPoint)
            {
                return rankData;
            }
        }

        return rankDataList[0];
    }

    public float GetRankProgress(int rankPoint)
    {
        RankData currRankData = GetRank(rankPoint);
        RankData nextRankData = GetNextRank(currRankData);
        if (nextRankData == null)
        {
            return 1f; // Max rank
        }

        // E.g. with a 150 step, 200 points lies between 150 and 300, giving (200 - 150) / 150 =
        // 0.33.
        return Mathf.Clamp01(
            (float)(rankPoint - currRankData.minRankPoint) /
            (nextRankData.minRankPoint - currRankData.minRankPoint));
    }

    public RankData GetNextRank(RankData rankData)
    {
        // Matched by class and level through RankData.Equals; a rank not in the list gives -1, so
        // the first entry is returned.
        int rankIdx = rankDataList.FindIndex((RankData data) => data.Equals(rankData));
        if ((rankDataList.Count - 1) <= rankIdx)
        {
            return null;
        }
        return rankDataList[rankIdx + 1];
    }

    public float GetDifficulty(int rankPoint)
    {
        int maxRankPoint = rankDataList[rankDataList.Count - 1].minRankPoint;
        // Points as a fraction of the top rank's minimum, clamped; with the numbers above, 2025
        // points gives 0.5.
        return Mathf.Clamp01((float)rankPoint / maxRankPoint);
    }

    public KillMessage PickKillMessages(int kills)
    {
        // Pick filtered messages

        tempKillMessages.Clear();
        foreach (KillMessage killMessage in killMessages)
        {
            if (kills >= killMessage.minKills && kills <= killMessage.maxKills)
            {
                tempKillMessages.Add(killMessage);
            }
        }

        // Pick random item

        if (tempKillMessages.Count <= 0)
        {
            return null;
        }

        // Integer Random.Range excludes the upper bound, so each filtered message is equally
        // likely.
        return tempKillMessages[UnityEngine.Random.Range(0, tempKillMessages.Count)];
    }
}
