// Stand-in for the MoPub SDK's MoPubAndroid (the Android ad calls): not the real SDK.
using UnityEngine;

/// <summary>
/// The ad calls. Answers come as MoPubManager events on the next frame: the SDK is initialised,
/// a banner loads (height 50), a requested interstitial or rewarded video loads (or fails, with
/// MoPubHost.FailRequests). Showing an ad uses it up.
/// </summary>
public class MoPubAndroid : MoPubBase
{
    private const float BannerHeight = 50f;
    private const string NoFill = "No fill (MoPubHost.FailRequests)";

    public static void InitializeSdk(SdkConfiguration sdkConfiguration)
    {
        string adUnitId = sdkConfiguration.AdUnitId;
        MoPubHost.Record("InitializeSdk " + adUnitId);
        EngineHost.Post(() => MoPubManager.SdkInitialized(adUnitId));
    }

    public static void LoadBannerPluginsForAdUnits(string[] bannerAdUnitIds)
    {
        MoPubHost.Record("LoadBannerPluginsForAdUnits " + string.Join(" ", bannerAdUnitIds));
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] interstitialAdUnitIds)
    {
        MoPubHost.Record("LoadInterstitialPluginsForAdUnits " + string.Join(" ", interstitialAdUnitIds));
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] rewardedVideoAdUnitIds)
    {
        MoPubHost.Record("LoadRewardedVideoPluginsForAdUnits " + string.Join(" ", rewardedVideoAdUnitIds));
    }

    /// <summary>
    /// Makes the banner, hidden until ShowBanner, and loads it on the next frame.
    /// </summary>
    public static void CreateBanner(string adUnitId, AdPosition position, string publisherId)
    {
        MoPubHost.Record("CreateBanner " + adUnitId + " " + position);
        MoPubHost.Banners[adUnitId] = false;
        EngineHost.Post(() =>
        {
            if (MoPubHost.Banners.ContainsKey(adUnitId))
            {
                MoPubManager.AdLoaded(adUnitId, BannerHeight);
            }
        });
    }

    public static void ShowBanner(string adUnitId, bool show)
    {
        MoPubHost.Record("ShowBanner " + adUnitId + " " + show);
        if (MoPubHost.Banners.ContainsKey(adUnitId))
        {
            MoPubHost.Banners[adUnitId] = show;
        }
    }

    public static void DestroyBanner(string adUnitId)
    {
        MoPubHost.Record("DestroyBanner " + adUnitId);
        MoPubHost.Banners.Remove(adUnitId);
    }

    public static void RequestInterstitialAd(string adUnitId, string keywords, string userDataKeywords, string publisherId)
    {
        MoPubHost.Record("RequestInterstitialAd " + adUnitId);
        EngineHost.Post(() =>
        {
            if (MoPubHost.FailRequests)
            {
                MoPubManager.InterstitialFailed(adUnitId, NoFill);
                return;
            }
            MoPubHost.LoadedInterstitials.Add(adUnitId);
            MoPubManager.InterstitialLoaded(adUnitId);
        });
    }

    public static bool IsInterstitialReady(string adUnitId)
    {
        return MoPubHost.LoadedInterstitials.Contains(adUnitId);
    }

    /// <summary>
    /// Uses up the loaded interstitial; it is dismissed on the next frame.
    /// </summary>
    public static void ShowInterstitialAd(string adUnitId)
    {
        MoPubHost.Record("ShowInterstitialAd " + adUnitId);
        if (!MoPubHost.LoadedInterstitials.Remove(adUnitId))
        {
            Debug.LogWarning("MoPub: no interstitial loaded for " + adUnitId);
            return;
        }
        EngineHost.Post(() => MoPubManager.InterstitialDismissed(adUnitId));
    }

    public static void RequestRewardedVideo(string adUnitId)
    {
        MoPubHost.Record("RequestRewardedVideo " + adUnitId);
        EngineHost.Post(() =>
        {
            if (MoPubHost.FailRequests)
            {
                MoPubManager.RewardedVideoFailed(adUnitId, NoFill);
                return;
            }
            MoPubHost.LoadedVideos.Add(adUnitId);
            MoPubManager.RewardedVideoLoaded(adUnitId);
        });
    }

    public static bool HasRewardedVideo(string adUnitId)
    {
        return MoPubHost.LoadedVideos.Contains(adUnitId);
    }

    /// <summary>
    /// Uses up the loaded video; on the next frame the reward is received, then the video closes.
    /// With no video loaded, or with MoPubHost.FailRequests, it fails to play.
    /// </summary>
    public static void ShowRewardedVideo(string adUnitId)
    {
        MoPubHost.Record("ShowRewardedVideo " + adUnitId);
        if (!MoPubHost.LoadedVideos.Remove(adUnitId) || MoPubHost.FailRequests)
        {
            EngineHost.Post(() => MoPubManager.RewardedVideoFailedToPlay(adUnitId, "No video loaded"));
            return;
        }
        EngineHost.Post(() =>
        {
            MoPubManager.RewardedVideoReceivedReward(adUnitId, "reward", 1f);
            MoPubManager.RewardedVideoClosed(adUnitId);
        });
    }
}
