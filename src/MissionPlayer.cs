/*
 * Runs one mission for one game and turns its outcome into a single achieved or failed result.
 * ResetMission must come first: it gets a fresh mission from MissionSystem, resets the flags, and
 * subscribes to the mission's events and the player's death. Whichever of achievement, failure,
 * death or game end arrives first sets isFinished, unsubscribes everything and raises the matching
 * event. Later signals return at the guard.
 */
using System;
using UnityEngine;

public sealed class MissionPlayer : MonoBehaviour
{
    private MissionSystem missionSystem;

    private MissionBase currentMission; // mission for current game play.
    private bool isFinished;
    private bool isAchieved;
    private GamePlayState gamePlayState;

    public MissionBase CurrentMission
    {
        get { return currentMission; }
    }

    public bool IsFinished
    {
        get { return isFinished; }
    }

    public bool IsAchived
    {
        get { return isFinished && isAchieved; }
    }

    public bool IsFailed
    {
        get { return isFinished && !isAchieved; }
    }

    public event Action OnMissionAchieved;
    public event Action OnMissionFailed;

    private void Awake()
    {
        missionSystem = ServiceLocator.GetService<MissionSystem>();
    }

    public void ResetMission(GamePlayState gamePlayState)
    {
        currentMission = missionSystem.CreateMissionInstance();

        isFinished = false;
        isAchieved = false;

        // configure current mission.
        currentMission.SetupForGame(this, gamePlayState);
        currentMission.OnAchieved += HandleMissionAchieved;
        currentMission.OnFailed += HandleMissionFailed;
        gamePlayState.OnPlayerDeath += HandlePlayerDeath;

        this.gamePlayState = gamePlayState;
    }

    public void OnGameStart()
    {
        CustomEvents.CustomEvent("mission_start");
        currentMission.OnGameStart();
    }

    public void OnGameEnd()
    {
        currentMission.OnGameEnd();

        // A game that ends without achievement counts as failed; if the mission has already
        // failed, the isFinished guard makes this call do nothing.
        if (!isAchieved)
        {
            HandleMissionFailed();
        }

        // This still runs after a finish handler has already unsubscribed; removing handlers that
        // are not attached does nothing.
        UnlistenAll();
    }

    /// <summary>
    /// Death fails the mission unless it has already finished, whether by success or by failure.
    /// </summary>
    private void HandlePlayerDeath()
    {
        if (isFinished)
        {
            return;
        }

        if (!isAchieved)
        {
            HandleMissionFailed();
        }
    }

    private void HandleMissionAchieved()
    {
        if (isFinished)
        {
            return;
        }

        CustomEvents.CustomEvent("mission_achieved");
        isFinished = true;
        isAchieved = true;
        // Unsubscribing before raising OnMissionAchieved keeps listeners from seeing a second
        // result from the same mission.
        UnlistenAll();

        if (OnMissionAchieved != null)
        {
            OnMissionAchieved();
        }
    }

    private void HandleMissionFailed()
    {
        if (isFinished)
        {
            return;
        }

        CustomEvents.CustomEvent("mission_failed");
        isFinished = true;
        isAchieved = false;
        UnlistenAll();

        if (OnMissionFailed != null)
        {
            OnMissionFailed();
        }
    }

    private void UnlistenAll()
    {
        currentMission.OnAchieved -= HandleMissionAchieved;
        currentMission.OnFailed -= HandleMissionFailed;
        gamePlayState.OnPlayerDeath -= HandlePlayerDeath;
    }
}
