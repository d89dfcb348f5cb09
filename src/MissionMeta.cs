/*
 * Describes one mission type: its class, parameters per clear count and an unlock threshold
 * (default 0).
 */
using UnityEngine;
using System;

public abstract class MissionMeta
{
  public abstract Type GetMissionClass();
  public abstract object GenerateParameters(int clearCount);

  public virtual int GetMinClearCount () {
    return 0;
  }
}
