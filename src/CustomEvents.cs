/*
 * Turns game moments into analytics events. Every method sends design or progression events to
 * GameAnalytics, and all but Result also log through FirebaseProxy. Firebase names use
 * underscores, while GameAnalytics ids use colon-separated levels. FirebaseProxy drops its events
 * until Firebase has initialized.
 */
using GameAnalyticsSDK;
using UnityEngine;

public static class CustomEvents
{
   public static void Result(GameResultInfo resultInfo)
    {
        // Design
        GameAnalytics.NewDesignEvent("result:play:hits", resultInfo.playInfo.hits);
        GameAnalytics.NewDesignEvent("result:play:kills", resultInfo.playInfo.kills);
        GameAnalytics.NewDesignEvent("result:play:size", resultInfo.playInfo.size);
        GameAnalytics.NewDesignEvent("result:play:time", resultInfo.playInfo.time);

        GameAnalytics.NewDesignEvent("result:reward:golds", resultInfo.golds);
        GameAnalytics.NewDesignEvent("result:reward:rankpoint", resultInfo.rankPoint);

        // Per-airframe kill count: the airframe name becomes the last level of the event id.
        GameAnalytics.NewDesignEvent(
            "kills_by_frame:" + resultInfo.playInfo.airframeName,
            resultInfo.playInfo.kills);
    }

    public static void SelectAirframe(string frameName)
    {
        FirebaseProxy.LogEvent("select_airframe", "frameName", frameName);
        // Logged twice: once with the name as a parameter, and once with the name inside the event
        // id.
        FirebaseProxy.LogEvent("select_airframe_" + frameName);

        GameAnalytics.NewDesignEvent("shop:select_airframe:" + frameName);
    }

    public static void BuyAirframe(string frameName)
    {
        FirebaseProxy.LogEvent("buy_airframe", "frameName", frameName);
        FirebaseProxy.LogEvent("buy_airframe_" + frameName);

        GameAnalytics.NewDesignEvent("shop:buy_airframe:" + frameName);
    }

    public static void StartGame(string level)
    {
        FirebaseProxy.LogEvent("start_game");

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, level);
    }

    public static void RankUp(RankData rankData)
    {
        // Lowercased class name plus level, e.g. a class named Gold at level 2 gives gold_2.
        string rankName = rankData.rankClass.ToString().ToLower() + "_" + rankData.rankLevel;

        FirebaseProxy.LogEvent("rank_up_" + rankName);
        GameAnalytics.NewDesignEvent("rank_up:" + rankName);
    }

    public static void EndGame(string level)
    {
        FirebaseProxy.LogEvent("end_game");

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, level);
    }

    public static void CustomEvent(string eventName)
    {
        GameAnalytics.NewDesignEvent("custom:" + eventName);
        // Firebase gets the same name with colons replaced, e.g. a:b becomes a_b, while
        // GameAnalytics receives custom:a:b.
        FirebaseProxy.LogEvent(eventName.Replace(":", "_"));
    }
}
