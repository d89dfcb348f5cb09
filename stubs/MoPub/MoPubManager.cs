// Stand-in for the MoPub SDK's MoPubManager (the SDK's callback events): not the real SDK.
using System;

/// <summary>
/// The SDK's events. MoPubAndroid raises them from the start-of-frame queue; the host clears
/// their handlers on reset.
/// </summary>
public class MoPubManager
{
    public static event Action<string> OnSdkInitializedEvent;
    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;

    internal static void SdkInitialized(string adUnitId) => OnSdkInitializedEvent?.Invoke(adUnitId);
    internal static void AdLoaded(string adUnitId, float height) => OnAdLoadedEvent?.Invoke(adUnitId, height);
    internal static void InterstitialLoaded(string adUnitId) => OnInterstitialLoadedEvent?.Invoke(adUnitId);
    internal static void InterstitialFailed(string adUnitId, string error) => OnInterstitialFailedEvent?.Invoke(adUnitId, error);
    internal static void InterstitialDismissed(string adUnitId) => OnInterstitialDismissedEvent?.Invoke(adUnitId);
    internal static void RewardedVideoLoaded(string adUnitId) => OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
    internal static void RewardedVideoFailed(string adUnitId, string error) => OnRewardedVideoFailedEvent?.Invoke(adUnitId, error);
    internal static void RewardedVideoReceivedReward(string adUnitId, string label, float amount) => OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, label, amount);
    internal static void RewardedVideoClosed(string adUnitId) => OnRewardedVideoClosedEvent?.Invoke(adUnitId);
    internal static void RewardedVideoFailedToPlay(string adUnitId, string error) => OnRewardedVideoFailedToPlayEvent?.Invoke(adUnitId, error);

    /// <summary>
    /// The MoPub SDK's MoPubManager has no such member; here it drops every subscriber of every
    /// event at once.
    /// </summary>
    internal static void ClearHandlers()
    {
        OnSdkInitializedEvent = null;
        OnAdLoadedEvent = null;
        OnInterstitialLoadedEvent = null;
        OnInterstitialFailedEvent = null;
        OnInterstitialDismissedEvent = null;
        OnRewardedVideoLoadedEvent = null;
        OnRewardedVideoFailedEvent = null;
        OnRewardedVideoReceivedRewardEvent = null;
        OnRewardedVideoClosedEvent = null;
        OnRewardedVideoFailedToPlayEvent = null;
    }
}
