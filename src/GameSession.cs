/*
 * Plain data holder for one game's hits, kills, airplane size and time.
 */
using UnityEngine;

public sealed class GameSession
{
  public int hitCount;
  public int killCount;
  public float airplaneSize;
  public int timeInSeconds;
}
