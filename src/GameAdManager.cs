/*
 * Sets up Android banner, interstitial and rewarded-video ads through the MoPub plugin, and runs
 * the rewarded video through a cycle of load, retry and show. GameAdManager builds one wrapper per
 * ad unit in Awake, then starts the SDK with the interstitial unit and its mediated networks. Only
 * after the SDK raises its initialized event does each wrapper subscribe and load. VideoAd keeps
 * one request in flight and retries failed loads after a backoff delay that resets on success. It
 * turns each Show into a success or failure callback. Coroutines run on GameAdManager because the
 * wrappers are plain classes.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

public sealed class GameAdManager : MonoBehaviour
{
    const string ANDROID_BANNER_ID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    const string ANDROID_FSI_ID = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
    const string ANDROID_RV_ID = "YOUR_ANDROID_REWARDED_VIDEO_AD_UNIT_ID";
    public const string TEST_DEVICE_ID = "YOUR_TEST_DEVICE_ID";

    public BannerAd BannerAd { get; private set; }
    public FullScreenAd FullScreenAd { get; private set; }
    public VideoAd VideoAd { get; private set; }

    /// <summary>
    /// The wrappers exist once Awake has run, before the SDK starts. The Spinner and Toast services
    /// must already be registered by then.
    /// </summary>
    void Awake()
    {
        string bannerId = ANDROID_BANNER_ID;
        string fsiAdId = ANDROID_FSI_ID;
        string rvId = ANDROID_RV_ID;

        var spinner = ServiceLocator.GetService<Spinner>();
        var toast = ServiceLocator.GetService<Toast>();

        BannerAd = new BannerAd(this, bannerId);
        FullScreenAd = new FullScreenAd(this, fsiAdId);
        VideoAd = new VideoAd(this, rvId, spinner, toast);
        InitializeAds(bannerId, fsiAdId, rvId);
    }

    /// <summary>
    /// The SDK configuration is keyed to the interstitial unit, and each unit then loads the
    /// plugins for its own format. Every wrapper's Initialize is reached only through the
    /// initialized handler attached at the end.
    /// </summary>
    void InitializeAds(string bannerId, string fsiAdId, string rvId)
    {
        var sdkConfig = new MoPubBase.SdkConfiguration
        {
            AdUnitId = fsiAdId,
            LogLevel = MoPubBase.LogLevel.MPLogLevelDebug,
            MediatedNetworks = new MoPubBase.MediatedNetwork[]
            {
                new MoPubBase.SupportedNetwork.AdMob()
                {
                    MediationSettings = new Dictionary<string, object>
                    {
                        { "testDevices", TEST_DEVICE_ID }
                    }
                },
                new MoPubBase.SupportedNetwork.Facebook(),
                new MoPubBase.SupportedNetwork.Unity(),
                new MoPubBase.SupportedNetwork.IronSource()
            }
        };

        MoPubAndroid.InitializeSdk(sdkConfig);
        MoPubAndroid.LoadBannerPluginsForAdUnits(new[] { bannerId });
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(new[] { fsiAdId });
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(new[] { rvId });

        MoPubManager.OnSdkInitializedEvent += HandleSdkInitializedEvent;
    }

    void HandleSdkInitializedEvent(string adUnitId)
    {
        BannerAd.Initialize();
        FullScreenAd.Initialize();
        VideoAd.Initialize();
    }
}

public sealed class RetryDelayCalculator
{
    const float EXPONENTIAL_BACKOFF_FACTOR = 1.8f;
    const float MAX_DELAY_SEC = 60f;

    int retryCount;

    public void ClearRetryCount()
    {
        retryCount = 0;
    }

    public void IncreaseRetryCount()
    {
        retryCount++;
    }

    /// <summary>
    /// The delay is (retryCount + 1) raised to 1.8, capped at 60 s. Counts 0, 1 and 2 give 1, about
    /// 3.5 and about 7.2 seconds. Count 8 gives about 52 s, and count 9 onward gives the cap.
    /// </summary>
    public float GetCurrentDelaySeconds()
    {
        var delaySec = Mathf.Pow(retryCount + 1, EXPONENTIAL_BACKOFF_FACTOR);

        return Mathf.Min(MAX_DELAY_SEC, delaySec);
    }
}

/// <summary>
/// The handlers passed to Show sit in single fields, so a second Show before the first finishes
/// replaces the first pair.
/// </summary>
public sealed class VideoAd
{
    private readonly GameAdManager adManager;
    private readonly string adUnitId;
    private readonly Spinner spinner;
    private readonly Toast toast;

    /// <summary>
    /// isLoading is true from a request until the loaded or failed event. Load skips new requests
    /// while it is set, unless it is forced.
    /// </summary>
    private bool isLoading;
    private bool lastSuccess;

    private Action lastSuccessHandler;
    private Action lastFailureHandler;
    /// <summary>
    /// Only one retry waits at a time: a new failure stops the pending coroutine before starting
    /// another.
    /// </summary>
    private Coroutine reloadCoroutine;

    private RetryDelayCalculator retryDelayCalculator = new RetryDelayCalculator();

    public VideoAd(GameAdManager adManager, string adUnitId, Spinner spinner, Toast toast)
    {
        this.adManager = adManager;
        this.adUnitId = adUnitId;
        this.spinner = spinner;
        this.toast = toast;
    }

    public void Initialize()
    {
        MoPubManager.OnRewardedVideoLoadedEvent += HandleAdLoaded;
        MoPubManager.OnRewardedVideoFailedEvent += HandleAdFailed;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += HandleAdRewarded;
        MoPubManager.OnRewardedVideoClosedEvent += HandleAdClosed;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += HandleAdFailedToPlay;

        Load();
    }

    /// <summary>
    /// forceLoad ignores the in-flight flag, so a fresh ad is requested after a close, a failed
    /// play or a show timeout.
    /// </summary>
    private void Load(bool forceLoad = false)
    {
        if (!forceLoad && isLoading)
        {
            return;
        }
        

        isLoading = true;
        MoPubAndroid.RequestRewardedVideo(adUnitId);

        CustomEvents.CustomEvent("video_ad_load_start");
    }

    private void HandleAdLoaded(string adUnitId)
    {
        Debug.Log("Ad: Loaded");
        isLoading = false;
        retryDelayCalculator.ClearRetryCount();
    }

    private void HandleAdFailed(string adUnitId, string errorMsg)
    {
        Debug.LogFormat("Ad: Failed: {0}", errorMsg);
        isLoading = false;

        // 광고 로딩 실패 시 Retry
        if (reloadCoroutine != null)
        {
            adManager.StopCoroutine(reloadCoroutine);
        }
        reloadCoroutine = adManager.StartCoroutine(TryReload());
    }

    /// <summary>
    /// The delay is read before the count is raised, so the first retry after a success waits 1 s.
    /// The unforced Load still requests, because HandleAdFailed has already cleared isLoading.
    /// </summary>
    private IEnumerator TryReload()
    {
        CustomEvents.CustomEvent("video_ad_reload");

        var delaySec = retryDelayCalculator.GetCurrentDelaySeconds();
        retryDelayCalculator.IncreaseRetryCount();
        yield return new WaitForSeconds(delaySec);

        Load();
    }

    public void Show(Action onSuccess, Action onFailure)
    {
        lastSuccess = false;
        lastSuccessHandler = onSuccess;
        lastFailureHandler = onFailure;

        spinner.Show();

        adManager.StartCoroutine(CheckAndShow());
    }

    /// <summary>
    /// Polls IsReady every 0.1 s for up to 5 s. On timeout it forces a new request and reports
    /// failure. Otherwise it shows the ad, and the outcome arrives later through the closed or
    /// failed-to-play events.
    /// </summary>
    private IEnumerator CheckAndShow()
    {
        float start = Time.time;
        var ready = false;
        float maxWaitTime = 5f;

        while (true)
        {
            ready = IsReady();

            if(ready || Time.time - start >= maxWaitTime)
            {
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }

        if (!ready)
        {
            CustomEvents.CustomEvent("video_ad_timeout");
            Load(true);
            NotifyFailure();
            yield break;
        }

        MoPubAndroid.ShowRewardedVideo(adUnitId);
        CustomEvents.CustomEvent("video_ad_show");
    }

    public bool IsReady()
    {
        return MoPubAndroid.HasRewardedVideo(adUnitId);
    }

    private void HandleAdFailedToPlay(string adUnitId, string errorMsg)
    {
        Debug.LogFormat("Ad: FailedToPlay: {0}", errorMsg);
        Load(true);
        NotifyFailure();
    }

    private void HandleAdRewarded(string adUnitId, string label, float amount)
    {
        Debug.Log("Ad: Rewarded");
        lastSuccess = true;
    }

    /// <summary>
    /// The outcome is decided 0.5 s later, so a reward event raised around the close still sets
    /// lastSuccess before it is read. The next ad is requested at once.
    /// </summary>
    private void HandleAdClosed(string adUnitId)
    {
        Debug.Log("Ad: Closed");
        adManager.StartCoroutine(DelayedClosed());
        Load(true);
    }

    private IEnumerator DelayedClosed()
    {
        yield return new WaitForSeconds(0.5f);

        if (lastSuccess)
        {
            NotifySuccess();
        }
        else
        {
            NotifyFailure();
        }
    }

    private void NotifySuccess()
    {
        lastSuccessHandler?.Invoke();
        ClearAll();
    }

    private void NotifyFailure()
    {
        toast.Enqueue("Please try again later");
        lastFailureHandler?.Invoke();
        ClearAll();
    }

    /// <summary>
    /// After this, a later notification for the same Show invokes no handler. NotifyFailure still
    /// enqueues its toast.
    /// </summary>
    private void ClearAll()
    {
        spinner.Hide();
        lastSuccess = false;
        lastSuccessHandler = null;
        lastFailureHandler = null;
    }
}
