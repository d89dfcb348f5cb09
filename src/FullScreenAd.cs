/*
 * Keeps one MoPub interstitial loaded so it can be shown on demand. Initialize subscribes to the
 * plugin's loaded, failed and dismissed events and starts a load. A failure schedules a reload
 * after a delay from RetryDelayCalculator, and a successful load resets the retry count. Dismissal
 * or a failed Show forces a new load, while isLoading keeps normal reloads from stacking on a
 * request in flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class FullScreenAd
{
    private readonly RetryDelayCalculator retryDelayCalculator = new RetryDelayCalculator();

    private GameAdManager adManager;
    private string adUnitId;

    private bool isLoading = false;
    private Coroutine reloadCoroutine = null;

    public FullScreenAd(GameAdManager adManager, string adUnitId)
    {
        this.adManager = adManager;
        this.adUnitId = adUnitId;
    }

    public void Initialize()
    {
        MoPubManager.OnInterstitialLoadedEvent += HandleAdLoaded;
        MoPubManager.OnInterstitialFailedEvent += HandleAdFailed;
        MoPubManager.OnInterstitialDismissedEvent += HandleAdDismissed;
        Load(forceLoad: true);
    }

    private void Load(bool forceLoad = false)
    {
        // Forced loads from Initialize, dismissal and Show go out even while a request is pending.
        if (forceLoad == false && isLoading)
        {
            return;
        }

        Debug.Log("FullScreenAd: load");

        isLoading = true;
        MoPubAndroid.RequestInterstitialAd(
            adUnitId, "", "", "YOUR_MOPUB_ID");
        CustomEvents.CustomEvent("restart_ad_load_start");
    }

    private void HandleAdFailed(string adUnitId, string errMsg)
    {
        Debug.LogFormat("FullScreenAd: failed: {0}", errMsg);

        isLoading = false;

        // Any pending reload is stopped, so only one retry coroutine runs at a time.
        if (reloadCoroutine != null)
        {
            adManager.StopCoroutine(reloadCoroutine);
        }
        reloadCoroutine = adManager.StartCoroutine(TryReload());
    }

    private IEnumerator TryReload()
    {
        // Wait delay
        CustomEvents.CustomEvent("restart_ad_reload");
        // The delay is read before the count is increased, so each retry waits the delay for the
        // count at the time of failure.
        float delay = retryDelayCalculator.GetCurrentDelaySeconds();
        retryDelayCalculator.IncreaseRetryCount();
        yield return new WaitForSeconds(delay);

        // Reload
        Load();
    }

    private void HandleAdLoaded(string adUnitId)
    {
        Debug.Log("FullScreenAd: loaded");

        isLoading = false;
        // Success resets the retry count, so the next failure starts again from the first retry
        // delay.
        retryDelayCalculator.ClearRetryCount();
    }

    private void HandleAdDismissed(string adUnitId)
    {
        Debug.Log("FullScreenAd: dismissed");

        // Reload
        Load(forceLoad: true);
    }

    public bool Show()
    {
        bool isReady = MoPubAndroid.IsInterstitialReady(adUnitId);
        Debug.LogFormat("FullScreenAd: show, isReady: {0}", isReady);

        if (isReady)
        {
            CustomEvents.CustomEvent("restart_ad_show");
            MoPubAndroid.ShowInterstitialAd(adUnitId);
            return true;
        }
        else
        {
            CustomEvents.CustomEvent("restart_ad_not_ready");
            Debug.LogWarning($"fsi is not ready.");

            // Reload
            Load(forceLoad: true);

            return false;
        }
    }
}
