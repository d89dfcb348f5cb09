/*
 * Offers free gold behind a rewarded video ad on a six-hour cooldown. The button starts hidden.
 * Once remote config has loaded, the button appears only if the player has played at least once
 * and the configured reward is positive. A coroutine refreshes the button every second and shows a
 * countdown until the reward is claimable, then stops. A successful ad stamps the claim time,
 * grants a random amount and restarts the countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public sealed class FreeGoldsSystem : MonoBehaviour
{
  public Button freeGoldsButton;
  public TextMeshProUGUI timerText;
  public int rewardGolds = 400;

 
  /// <summary>
  /// Seconds per hour, so the interval is 6 × 3600 = 21600 seconds.
  /// </summary>
  const int HOURS = 3600;
  int rewardInterval_sec = 6 * HOURS; // interval for free golds

  GameAdManager gameAdManager;
  SaveDataManager saveDataManager;
  GoldEffect goldEffect;
  Toast toast;

  void Awake () {
    gameAdManager = ServiceLocator.GetService<GameAdManager>();
    saveDataManager = ServiceLocator.GetService<SaveDataManager>();
    goldEffect = ServiceLocator.GetService<GoldEffect>();
    toast = ServiceLocator.GetService<Toast>();

    freeGoldsButton.onClick.AddListener(HandleFreeGoldsClick);
  }

  void Start () {
    freeGoldsButton.gameObject.SetActive(false);
    if (FirebaseProxy.IsConfigLoaded) {
      InitializeFreeGolds();
    } else {
      // Waits for config if it is not yet loaded; OnDestroy removes this handler.
      FirebaseProxy.ConfigLoadHandlers += InitializeFreeGolds;
    }
  }

  void OnDestroy () {
    FirebaseProxy.ConfigLoadHandlers -= InitializeFreeGolds;
  }

  void InitializeFreeGolds () {
    rewardGolds = RemoteConfig.FreeGoldsMaxGolds();
    bool active = saveDataManager.TotalPlay >= 1 && rewardGolds > 0;
    freeGoldsButton.gameObject.SetActive(active);

    if (active) {
      StartUpdate();
    }
  }

  void StartUpdate () {
    StartCoroutine(DoUpdate());
  }

  /// <summary>
  /// Stops ticking once the reward is available, leaving the button enabled with the reward text.
  /// </summary>
  IEnumerator DoUpdate () {
    while (true) {
      UpdateButtonStatus();
      if (IsRewardable()) {
        yield break;
      } else {
        yield return new WaitForSeconds(1.0f);
      }
    }
  }

  void UpdateButtonStatus () {
    bool rewardable = IsRewardable();
    freeGoldsButton.interactable = rewardable;
    timerText.text = rewardable ? string.Format("Up to {0} Golds", rewardGolds) : GetRemainingTime();
  }

  bool IsRewardable () {
    return TimeUtils.UnixTimeSecondsUtc() - saveDataManager.LastFreeGoldsTime >= rewardInterval_sec;
  }

  string GetRemainingTime () {
    long nextTime = saveDataManager.LastFreeGoldsTime + rewardInterval_sec;
    long currentTime = TimeUtils.UnixTimeSecondsUtc();

    // Example: 3725 seconds left gives 1 hour, (3725 − 3600) / 60 = 2 minutes and 5 seconds, shown
    // as "01:02:05".
    long remaining_sec = (nextTime - currentTime);
    int hours = (int)(remaining_sec / HOURS);
    int minutes = (int)((remaining_sec - (hours * HOURS)) / 60);
    long seconds = remaining_sec % 60;

    return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
  }


  void HandleFreeGoldsClick () {
    CustomEvents.CustomEvent("free_golds_click");
    if (!IsRewardable()) {
      CustomEvents.CustomEvent("free_golds_error");
      return;
    }

    // Disabled while the ad plays so it cannot be started twice; both callbacks re-enable it.
    freeGoldsButton.interactable = false;
    gameAdManager.VideoAd.Show(
      () => {
        freeGoldsButton.interactable = true;
        saveDataManager.LastFreeGoldsTime = TimeUtils.UnixTimeSecondsUtc();
        // The integer Random.Range excludes the upper bound, so a reward of 400 yields 133 to 399.
        int golds = UnityEngine.Random.Range(rewardGolds / 3, rewardGolds);
        IncreaseGold(golds);
        // The countdown coroutine ended when the reward became available, so it is restarted for
        // the new cooldown.
        StartUpdate();
        CustomEvents.CustomEvent("free_golds_success");
      },
      () => {
        freeGoldsButton.interactable = true;
        CustomEvents.CustomEvent("free_golds_failure");
      }
    );
  }

  void IncreaseGold (int golds) {
    saveDataManager.Golds += golds;
    goldEffect.Play(freeGoldsButton.transform.position, golds);
    toast.Enqueue(string.Format("You've got {0} golds", golds), 1.0f);
  }
}
