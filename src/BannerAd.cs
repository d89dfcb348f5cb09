/*
 * Shows or hides one MoPub Android banner from a reference count that callers raise with
 * PushToVisible and lower with PopToHide. The constructor starts a coroutine on the GameAdManager.
 * That coroutine polls the count every 0.1 s and calls the plugin only when visibility changes.
 * Initialize creates the banner and waits for its first load, which stores the height, reapplies
 * visibility and raises OnHeightChanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class BannerAd
{
    public event System.Action OnHeightChanged;

    private string adUnitId;
    private float adHeight = 0f;
    private bool lastVisible = false;
    /// <summary>
    /// Number of PushToVisible calls not yet matched by PopToHide; the banner is shown while it is
    /// 1 or more.
    /// </summary>
    private int visibleStackCount = 0;

    public BannerAd(GameAdManager adManager, string adUnitId)
    {
        this.adUnitId = adUnitId;
        adManager.StartCoroutine(WatchAndUpdateVisibility());
    }

    public void Initialize()
    {
        MoPubManager.OnAdLoadedEvent += HandleAdLoadedEvent;
        MoPubAndroid.CreateBanner(adUnitId, MoPubBase.AdPosition.TopRight, "YOUR_MOPUB_ID");
    }

    private void HandleAdLoadedEvent(string adUnitId, float height)
    {
        if (adUnitId == this.adUnitId)
        {
            adHeight = height;
            // Forced so the freshly loaded banner gets the current show or hide state even when
            // lastVisible already matches it.
            UpdateVisibility(forceUpdate: true);

            // Unsubscribes after the first matching load, so later loads neither change adHeight
            // nor raise OnHeightChanged.
            MoPubManager.OnAdLoadedEvent -= HandleAdLoadedEvent;

            if (OnHeightChanged != null)
            {
                OnHeightChanged();
            }
        }
    }

    public void Destroy()
    {
        MoPubAndroid.DestroyBanner(adUnitId);
    }

    private IEnumerator WatchAndUpdateVisibility()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            UpdateVisibility();
        }
    }

    private void UpdateVisibility(bool forceUpdate = false)
    {
        bool currVisible = visibleStackCount >= 1;
        // Skips the plugin call when nothing changed, which keeps the 0.1 s poll cheap.
        if (forceUpdate == false && currVisible == lastVisible)
        {
            return;
        }

        if (currVisible)
        {
            Show();
        }
        else
        {
            Hide();
        }

        lastVisible = currVisible;
    }

    public void PushToVisible()
    {
        ++visibleStackCount;
        Debug.LogFormat("BannerAd: PushToVisible: {0}", visibleStackCount);
    }

    public void PopToHide()
    {
        --visibleStackCount;
        Debug.LogFormat("BannerAd: PopToHide: {0}", visibleStackCount);
    }

    private void Show()
    {
        Debug.Log("BannerAd: Show");
        MoPubAndroid.ShowBanner(adUnitId, show: true);
    }

    private void Hide()
    {
        Debug.Log("BannerAd: Hide");
        MoPubAndroid.ShowBanner(adUnitId, show: false);
    }

    public float GetHeightInPixels()
    {
        if (Application.isEditor)
        {
            return 50f; // fake height
        }

        // Scales the density-independent height by dpi/160; e.g. 50 at 320 dpi gives 100 pixels.
        return adHeight * (Screen.dpi / 160f);
    }
}
