/*
 * Picks and builds missions from five metas, identified by the name of each meta's mission class.
 * GenerateMissionName chooses randomly among the metas unlocked at the given clear count.
 * GenerateMission creates the class by reflection, and GenerateMissionParameters asks the same
 * meta for parameters. An unknown name yields null from both.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public sealed class MissionGenerator
{
  readonly MissionMeta[] missionMetas = new MissionMeta[] {
    new AvoidDamageMissionMeta(),
    new HeartBoxMissionMeta(),
    new KillMissionMeta(),
    new NoGrowMissionMeta(),
    new TimeMissionMeta()
  };

  readonly List<MissionMeta> filteredMetas = new List<MissionMeta>();


  public string GenerateMissionName (int clearCount) {
    // The list is reused between calls, so it is cleared first.
    filteredMetas.Clear();

    foreach (MissionMeta meta in missionMetas) {
      if (meta.GetMinClearCount() <= clearCount) { // 조건을 만족하면
        filteredMetas.Add(meta);
      }
    }

    // Picks uniformly among the unlocked metas; the integer Range excludes the upper bound, so
    // every index is valid when the list is not empty.
    int randomIndex = UnityEngine.Random.Range(0, filteredMetas.Count);
    return filteredMetas[randomIndex].GetMissionClass().Name;
  }
  
  public MissionBase GenerateMission (string missionName) {
    MissionMeta meta = FindMissionMeta(missionName);
    if (meta == null) {
      return null;
    }

    // Activator.CreateInstance needs a public parameterless constructor on the mission class.
    return (MissionBase)Activator.CreateInstance(meta.GetMissionClass());
  }

  public object GenerateMissionParameters (string missionName, int clearCount) {
    MissionMeta meta = FindMissionMeta(missionName);
    if (meta == null) {
      return null;
    }

    return meta.GenerateParameters(clearCount);
  }

  MissionMeta FindMissionMeta (string missionName) {
    foreach (MissionMeta meta in missionMetas) {
      // Matches on the short type name, without its namespace.
      if (meta.GetMissionClass().Name != missionName) {
        continue;
      }
      return meta;
    }

    return null;
  }
}
