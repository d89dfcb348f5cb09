/*
 * Holds every persisted player value as public fields in the form JsonUtility serializes, with
 * initializers supplying the values of a new save.
 */
using System;
using System.Collections.Generic;

[Serializable]
public sealed class SaveData
{
    // initial data.
    public string playerName = "";
    public int rankPoint = 0;
    public int golds = 0;
    public int diamonds = 0;

    // play statistics.
    public int totalPlay = 0;
    public int totalHits = 0;
    public int totalKills = 0;
    public int totalSize = 0;
    public int totalGolds = 0;
    public int totalTime = 0;

    // personal best
    public int bestHits = 0;
    public int bestKills = 0;
    public int bestSize = 0;
    public int bestTime = 0;
    public int bestPoint = 0;
    public int bestGolds = 0;

    // free golds
    public long lastFreeGoldsTime = 0;

    // airframe
    public string airframeName = "default";
    /// <summary>
    /// The default airframe counts as owned without being listed here, and
    /// SaveDataManager.AddAirframe keeps the entries unique.
    /// </summary>
    public List<string> ownedAirframes = new List<string>();

    // other
    public bool askedRateUs = false;
    public bool socialAuthenticated = false;

    // missions
    public int missionClearCount = 0;
    public int missionCurrentFailCount = 0;
    /// <summary>
    /// Null until MissionSystem saves a mission; missionParameters then holds that mission's
    /// parameters as a JSON string.
    /// </summary>
    public string missionName = null;
    public string missionParameters = null;
}
