/*
 * On entry, hides the status bar and flies the plane pivot to z = −50 and 5 units up over 1.5 s,
 * then loads GameScene in Single mode, replacing the lobby.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ActionEngine;

public sealed class LobbyReadyState : SceneState
{
  public Transform planePivot;


  StatusBar statusBar;
  ActionInstance actionInstance = new ActionInstance();

  public override void OnInitialize () {
    base.OnInitialize();
    statusBar = ServiceLocator.GetService<StatusBar>();
  }

  public override void OnEnter (object args) {
    base.OnEnter(args);
    StartCoroutine(LoadGame());
  }

  IEnumerator LoadGame () {
    statusBar.Hide(true);
    float duration = 1.5f;

    Vector3 dest = planePivot.localPosition;
    dest.z = -50f;
    dest.y += 5f;

    AE.Play(planePivot.AELocalMove(dest, duration), actionInstance);
    // Waits as long as the tween lasts so the scene loads just as the move ends.
    yield return new WaitForSeconds(duration);

    SceneManager.LoadScene("GameScene", LoadSceneMode.Single);
  }
}
