using UnityEngine;
using System;

/// <summary>
/// Base for missions. Subclasses read parameters in OnInitialize, supply a description and call
/// MarkAsAchieved or MarkAsFailed. Those calls raise events only while the owning MissionPlayer is
/// not finished. SetupForGame must run before any marking because IsFinished reads MissionPlayer.
/// </summary>
public abstract class MissionBase
{
  public event Action OnAchieved;
  public event Action OnFailed;

  public abstract void OnInitialize (object parameters);
  public abstract string GetDescription();

  public MissionPlayer MissionPlayer { get; private set; }
  public GamePlayState GamePlayState { get; private set; }
  public bool IsFinished => MissionPlayer.IsFinished;

  public void SetupForGame (MissionPlayer missionPlayer, GamePlayState gamePlayState) {
    MissionPlayer = missionPlayer;
    GamePlayState = gamePlayState;
  }

  public virtual void OnGameStart () {
  }

  public virtual void OnGameEnd () {
  }

  protected void MarkAsAchieved () {
    if (IsFinished) {
      return;
    }
    OnAchieved?.Invoke();
  }

  protected void MarkAsFailed () {
    if (IsFinished) {
      return;
    }
    OnFailed?.Invoke();
  }
}
