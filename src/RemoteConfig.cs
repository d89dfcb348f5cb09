/*
 * Exposes gameplay, ad and mission tuning values as static methods. Each method reads one named
 * key through FirebaseProxy and passes a fallback value of the matching type. No value is cached
 * in this class, so every call reads the key again.
 */
using Firebase;
using Firebase.Extensions;
using Firebase.RemoteConfig;
using UnityEngine;

public static class RemoteConfig
{
    public static float PlayerResponsiveness()
    {
        return FirebaseProxy.GetFloatConfig("playerResponsiveness", 0.4f);
    }

    public static float AirplaneSizeScale()
    {
        return FirebaseProxy.GetFloatConfig("airplaneSizeScale", 0.2f);
    }

    public static int FreeGoldsMaxGolds()
    {
        return FirebaseProxy.GetIntConfig("freeGoldsMaxGolds", 400);
    }

    public static bool ShowKillMessages()
    {
        return FirebaseProxy.GetBoolConfig("showKillMessages", true);
    }

    public static bool ShowRanking()
    {
        return FirebaseProxy.GetBoolConfig("showRanking", false);
    }

    /// <summary>
    /// RewardMultMin and RewardMultMax are read as a pair, and their fallbacks of 2 and 4 keep the
    /// minimum below the maximum.
    /// </summary>
    public static int RewardMultMin()
    {
        return FirebaseProxy.GetIntConfig("rewardMultMin", 2);
    }

    public static int RewardMultMax()
    {
        return FirebaseProxy.GetIntConfig("rewardMultMax", 4);
    }

    public static int MinPlayTimeForAd()
    {
        return FirebaseProxy.GetIntConfig("minPlayTimeForAd", 10);
    }

    public static int MinPlayCountForAd()
    {
        return FirebaseProxy.GetIntConfig("minPlayCountForAd", 5);
    }

    public static bool ShowBanner()
    {
        return FirebaseProxy.GetBoolConfig("showBanner", false);
    }

    /// <summary>
    /// Read by MissionSystem.CompleteMission. When this is true, every completed mission, won or
    /// lost, is replaced by a new one.
    /// </summary>
    public static bool AlwaysNewMission()
    {
        return FirebaseProxy.GetBoolConfig("alwaysNewMission", true);
    }

    public static float PlayerExtraDamage()
    {
        return FirebaseProxy.GetFloatConfig("playerExtraDamage", 0.5f);
    }

    public static float PlayerMinDamage()
    {
        return FirebaseProxy.GetFloatConfig("playerMinDamage", 0.8f);
    }
}
