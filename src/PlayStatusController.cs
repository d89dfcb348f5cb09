/*
 * Drives the in-game HUD. On start it resets the kill counter, reads the kill-message flag and
 * subscribes to mission and gameplay events. A mission result briefly swaps the kill counter for a
 * mission banner. Danger-zone events toggle the warning. Each kill updates the counter and queues
 * a kill toast. OnGameEnd marks the game over, hides the counter and warning, and unsubscribes the
 * gameplay events.
 */
using UnityEngine;
using UnityEngine.Events;

public sealed class PlayStatusController : MonoBehaviour
{
  public MissionStatus missionStatus;
  public KillCounter killCounter;
  public TransitionGroup dangerWarning;
  public PlayToast playToast;


  DataManager dataManager;
  MissionPlayer missionPlayer;
  GamePlayState gamePlayState;
  bool showKillMessages;
  bool isGameEnd;
  Coroutine flipCoroutine;

  void Awake () {
    dataManager = ServiceLocator.GetService<DataManager>();
  }

  public void OnGameStart (MissionPlayer missionPlayer, GamePlayState gamePlayState) {
    this.missionPlayer = missionPlayer;
    this.gamePlayState = gamePlayState;

    // initialize
    showKillMessages = RemoteConfig.ShowKillMessages();
    killCounter.UpdateKillCount(0);

    // state flipping for mission, only initialize
    if (missionPlayer.CurrentMission != null) {
      missionPlayer.OnMissionAchieved += HandleMissionAchieved;
      missionPlayer.OnMissionFailed += HandleMissionFailed;
      FlipMissionStatus(missionPlayer.CurrentMission, MissionStatusMode.Ready);
    }

    ListenAll();
  }

  void HandleMissionAchieved () {
    FlipMissionStatus(missionPlayer.CurrentMission, MissionStatusMode.Success);
  }

  void HandleMissionFailed () {
    FlipMissionStatus(missionPlayer.CurrentMission, MissionStatusMode.Failure);
  }

  public void OnGameEnd () {
    isGameEnd = true;
    killCounter.SetVisible(false);
    ClearDangerWarning();
    UnlistenAll();
  }

  void ListenAll () {
    gamePlayState.OnPlayerKillOther += HandleKillOther;
    gamePlayState.OnPlayerDeath += HandlePlayerDeath;
    gamePlayState.OnPlayerEnterDangerZone += HandleEnterDangerZone;
    gamePlayState.OnPlayerExitDangerZone += HandleExitDangerZone;
    // Two handlers are on the kill event: one updates the counter and one queues the toast, and
    // both run for each kill.
    gamePlayState.OnPlayerKillOther += HandlePlayerKillOther;
  }

  void UnlistenAll () {
    gamePlayState.OnPlayerKillOther -= HandleKillOther;
    gamePlayState.OnPlayerDeath -= HandlePlayerDeath;
    gamePlayState.OnPlayerEnterDangerZone -= HandleEnterDangerZone;
    gamePlayState.OnPlayerExitDangerZone -= HandleExitDangerZone;
    gamePlayState.OnPlayerKillOther -= HandlePlayerKillOther;
  }

  void FlipMissionStatus (MissionBase mission, MissionStatusMode mode) {
    // Stops any banner still showing so the newer status replaces it at once.
    ClearFlipMissionStatus();
    flipCoroutine = StartCoroutine(DoFlipMissionStatus(missionPlayer.CurrentMission, mode));
  }

  void ClearFlipMissionStatus () {
    if (flipCoroutine != null) {
      StopCoroutine(flipCoroutine);
      flipCoroutine = null;
    }
  }

  System.Collections.IEnumerator DoFlipMissionStatus (MissionBase mission, MissionStatusMode mode) {
    // Hides the kill counter so the banner takes its place on screen.
    killCounter.SetVisible(false);
    missionStatus.Show(mode, mission.GetDescription());

    // A failure banner stays 0.8 s; ready and success stay 2.25 s.
    float sec = mode == MissionStatusMode.Failure ? 0.8f : 2.25f;
    yield return new WaitForSeconds(sec);
    
    missionStatus.Hide();
    // After the game has ended, the kill counter stays hidden once the banner closes.
    if (!isGameEnd) {
      killCounter.SetVisible(true);
    }
  }

  void HandleKillOther (Airplane other) {
    killCounter.UpdateKillCount(gamePlayState.Kills);
  }

  void HandlePlayerDeath () {
    ClearDangerWarning();
  }

  void HandleEnterDangerZone () {
    dangerWarning.SetVisible(true, true);
  }

  void HandleExitDangerZone () {
    dangerWarning.SetVisible(false, true);
  }



  void HandlePlayerKillOther (Airplane other) {
    int kills = gamePlayState.Kills;
    // Picks a kill message for the player's current kill total.
    KillMessage message = dataManager.PickKillMessages(kills);
    
    // With messages off or none picked, the toast still names the victim but has no message and a
    // default color.
    if (showKillMessages && message != null) {
      playToast.EnqueueKill(other.AirplaneName, message.message, message.GetColor());
    } else {
      playToast.EnqueueKill(other.AirplaneName, null, default(Color));
    }  
  }



  void ClearDangerWarning () {
    dangerWarning.SetVisible(false, true);
  }
}
