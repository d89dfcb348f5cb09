/*
 * Turns play stats into rank points and gold, each floored at a minimum, and estimates per-game
 * averages from fixed typical stats.
 */
using UnityEngine;

public sealed class RewardCalculator
{
  public static readonly int AVG_KILLS_PER_GAME = 2;
  /// <summary>
  /// Typical hits are ten per kill, so 2 kills give 20 hits.
  /// </summary>
  public static readonly int AVG_HITS_PER_GAME = AVG_KILLS_PER_GAME * 10;
  public static readonly int AVG_SIZE_PER_GAME = 70;
  public static readonly int AVG_TIME_PER_GAME = 60;

  /// <summary>
  /// With the average stats (20 hits, 2 kills, size 70): (int)1.4 = 1, plus 20, plus 7, giving 28.
  /// </summary>
  public static int ComputeRankPoint (GamePlayInfo playInfo) {
    int hitScore = (int)(playInfo.hits * 0.07f);
    int killScore = playInfo.kills * 10;
    int sizeScore = (int)(playInfo.size * 0.1f);
    int score = killScore + hitScore + sizeScore;
    // Never below 2, even for an empty game.
    return Mathf.Max(score, 2);
  }

  /// <summary>
  /// With the average stats (20 hits, 2 kills, 60 s): 20 + 20 + (int)1.2 = 1, giving 41.
  /// </summary>
  public static int ComputeGolds (GamePlayInfo playInfo) {
    int hitGolds = (int)(playInfo.hits * 1.0f);
    int killGolds = playInfo.kills * 10;
    int timeGolds = (int)(playInfo.time * 0.02f);
    int golds = killGolds + hitGolds + timeGolds;
    // Never below 5 gold, even for an empty game.
    return Mathf.Max(golds, 5);
  }

  public static int GetAvgPointPerGame () {
    var playInfo = new GamePlayInfo {
      hits = AVG_HITS_PER_GAME,
      kills = AVG_KILLS_PER_GAME,
      size = AVG_SIZE_PER_GAME,
      time = AVG_TIME_PER_GAME
    };

    return ComputeRankPoint(playInfo);
  }

  public static int GetAvgGoldsPerGame () {
    var playInfo = new GamePlayInfo {
      hits = AVG_HITS_PER_GAME,
      kills = AVG_KILLS_PER_GAME,
      size = AVG_SIZE_PER_GAME,
      time = AVG_TIME_PER_GAME
    };

    return ComputeGolds(playInfo);
  }
}
