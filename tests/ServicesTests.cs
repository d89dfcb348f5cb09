using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ServicesTests : TestWorld
{
    private static int Calls(string prefix)
    {
        // Counts the logged ad calls whose text starts with the given call name.
        return MoPubHost.Calls.Count(c => c.StartsWith(prefix));
    }

    /// <summary>Frames until done (or max seconds); the game time that took.</summary>
    private static float SecondsUntil(Func<bool> done, float max)
    {
        float start = Time.time;
        // Stops early once done returns true, so a result that never arrives costs at most max
        // seconds of game time.
        while (!done() && Time.time - start < max)
        {
            EngineHost.Frame();
        }
        return Time.time - start;
    }

    [Fact]
    public void NoConfigFileGivesDefaultsAfterLoadHandlersRun()
    {
        // The lobby is loaded by hand, so a handler can be added before the config finishes
        // loading.
        StartGame(loadLobby: false);
        EngineHost.LoadScene(Example.Game.Lobby);
        int loaded = 0;
        FirebaseProxy.ConfigLoadHandlers += () => loaded++;
        Assert.False(FirebaseProxy.IsConfigLoaded);

        EngineHost.Run(0.5f);
        Assert.True(FirebaseProxy.IsConfigLoaded);
        Assert.Equal(1, loaded);

        // With no config file, each setting keeps its default value.
        Assert.Equal(0.4f, RemoteConfig.PlayerResponsiveness());
        Assert.Equal(0.2f, RemoteConfig.AirplaneSizeScale());
        Assert.Equal(400, RemoteConfig.FreeGoldsMaxGolds());
        Assert.True(RemoteConfig.ShowKillMessages());
        Assert.False(RemoteConfig.ShowRanking());
        Assert.Equal(2, RemoteConfig.RewardMultMin());
        Assert.Equal(4, RemoteConfig.RewardMultMax());
        Assert.Equal(10, RemoteConfig.MinPlayTimeForAd());
        Assert.Equal(5, RemoteConfig.MinPlayCountForAd());
        Assert.False(RemoteConfig.ShowBanner());
        Assert.True(RemoteConfig.AlwaysNewMission());
        Assert.Equal(0.5f, RemoteConfig.PlayerExtraDamage());
        Assert.Equal(0.8f, RemoteConfig.PlayerMinDamage());
    }

    [Fact]
    public void LeavingTheLobbyBeforeConfigLoadsLeavesNoDestroyedObjectWaiting()
    {
        StartGame(loadLobby: false);
        EngineHost.LoadScene(Example.Game.Lobby);
        EngineHost.Frame();
        Assert.False(FirebaseProxy.IsConfigLoaded);
        EngineHost.LoadScene(Example.Game.Play);

        // Reads the delegate list behind ConfigLoadHandlers through reflection, because it is not
        // public. After the lobby is left, no handler may point at a destroyed Unity object; a
        // destroyed object compares equal to null.
        var waiting = (Action)typeof(FirebaseProxy).GetField("ConfigLoadHandlers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.DoesNotContain(waiting?.GetInvocationList() ?? new Delegate[0], handler => handler.Target is UnityEngine.Object o && o == null);
    }

    [Fact]
    public void ConfigFileValuesComeThroughAndMissingKeysKeepDefaults()
    {
        StartGame("{ \"freeGoldsMaxGolds\": 600, \"playerResponsiveness\": 0.7, \"showKillMessages\": false, \"showRanking\": true }");
        Assert.True(FirebaseProxy.IsConfigLoaded);
        Assert.Equal(600, RemoteConfig.FreeGoldsMaxGolds());
        Assert.Equal(0.7f, RemoteConfig.PlayerResponsiveness(), 5);
        Assert.False(RemoteConfig.ShowKillMessages());
        Assert.True(RemoteConfig.ShowRanking());
        Assert.Equal(0.2f, RemoteConfig.AirplaneSizeScale());
        Assert.Equal(2, RemoteConfig.RewardMultMin());

        bool late = false;
        // A handler added after the config has loaded is not called later.
        FirebaseProxy.ConfigLoadHandlers += () => late = true;
        EngineHost.Run(0.5f);
        Assert.False(late);
    }

    [Fact]
    public void RetryDelayGrowsToTheCapAndClears()
    {
        var delay = new RetryDelayCalculator();
        var seconds = new List<float>();
        for (int retry = 0; retry < 11; retry++)
        {
            seconds.Add(delay.GetCurrentDelaySeconds());
            delay.IncreaseRetryCount();
        }
        // The delay grows from 1 s to 3.48 s, then 7.22 s, then about 52 s at retry 8, and stays
        // capped at 60 s from retry 9 onward. Clearing the count starts it again at 1 s.
        Assert.Equal(1f, seconds[0], 3);
        Assert.Equal(3.48f, seconds[1], 2);
        Assert.Equal(7.22f, seconds[2], 2);
        Assert.InRange(seconds[8], 52f, 53f);
        Assert.Equal(60f, seconds[9]);
        Assert.Equal(60f, seconds[10]);

        delay.ClearRetryCount();
        Assert.Equal(1f, delay.GetCurrentDelaySeconds(), 3);
    }

    [Fact]
    public void LoadedVideoSucceedsHalfASecondAfterClose()
    {
        StartGame();
        var video = Get<GameAdManager>().VideoAd;
        Assert.True(video.IsReady());
        bool succeeded = false;
        bool failed = false;

        video.Show(() => succeeded = true, () => failed = true);
        EngineHost.Frame();
        Assert.Contains("Loading...", Screen());
        Assert.Equal(1, Calls("ShowRewardedVideo"));
        Assert.False(succeeded);

        // Success comes about half a second after the video, not at the moment Show is called.
        Assert.InRange(SecondsUntil(() => succeeded, 1f), 0.48f, 0.55f);
        Assert.False(failed);
        EngineHost.Run(0.5f);
        Assert.DoesNotContain("Loading...", Screen());
        Assert.DoesNotContain("Please try again later", Screen());

        // Reloaded on close; this time the ready video fails to play.
        Assert.True(video.IsReady());
        MoPubHost.FailRequests = true;
        succeeded = false;
        video.Show(() => succeeded = true, () => failed = true);
        EngineHost.Run(1f);
        Assert.True(failed);
        Assert.False(succeeded);
        Assert.DoesNotContain("Loading...", Screen());
        Assert.Contains("Please try again later", Screen());
    }

    [Fact]
    public void WithoutAdsVideoGivesUpAfterFiveSecondsAndLoadsBackOff()
    {
        StartGame(loadLobby: false);
        MoPubHost.FailRequests = true;
        EngineHost.LoadScene(Example.Game.Lobby);
        bool succeeded = false;
        float shownAt = Time.time;
        float failedAt = -1f;
        Get<GameAdManager>().VideoAd.Show(() => succeeded = true, () => failedAt = Time.time);

        // The interstitial's requests, timed while the video waits.
        var requests = new List<float>();
        // While the video waits for an ad that never loads, the interstitial's repeated requests
        // are timestamped frame by frame.
        while (failedAt < 0f && Time.time - shownAt < 6f)
        {
            EngineHost.Frame();
            if (Calls("RequestInterstitialAd") > requests.Count)
            {
                requests.Add(Time.time);
            }
        }

        Assert.InRange(failedAt - shownAt, 5f, 5.15f);
        Assert.False(succeeded);
        // Three interstitial requests are made before the five-second give-up, spaced about 1 s
        // and then 3.48 s apart.
        Assert.Equal(3, requests.Count);
        Assert.InRange(requests[1] - requests[0], 1f, 1.1f);
        Assert.InRange(requests[2] - requests[1], 3.48f, 3.6f);

        EngineHost.Run(0.5f);
        string screen = Screen();
        Assert.Contains("Please try again later", screen);
        Assert.DoesNotContain("Loading...", screen);
    }

    [Fact]
    public void BannerShowsWhilePushesOutnumberPops()
    {
        StartGame();
        var banner = Get<GameAdManager>().BannerAd;
        string id = Assert.Single(MoPubHost.Banners).Key;
        // The single banner is created hidden, and the call log is cleared so that only show and
        // hide calls are counted.
        Assert.False(MoPubHost.Banners[id]);
        MoPubHost.Calls.Clear();

        banner.PushToVisible();
        banner.PushToVisible();
        EngineHost.Run(0.15f);
        Assert.True(MoPubHost.Banners[id]);

        // After two pushes and one pop the banner stays visible, and only the last pop hides it.
        // Exactly one show call and one hide call are made.
        banner.PopToHide();
        EngineHost.Run(0.15f);
        Assert.True(MoPubHost.Banners[id]);

        banner.PopToHide();
        EngineHost.Run(0.15f);
        Assert.False(MoPubHost.Banners[id]);
        Assert.Equal(new[] { "ShowBanner " + id + " True", "ShowBanner " + id + " False" }, MoPubHost.Calls);
    }
}
