/*
 * Handles sign-in to the active social platform and its leaderboards. If the save data records an
 * earlier sign-in, it signs in silently at start. Showing the leaderboard first signs in behind a
 * spinner when needed, then reports the best kill count and best size before opening the
 * leaderboard UI. Sign-in attempts and their results are logged as custom analytics events.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System;

public sealed class SocialManager : MonoBehaviour {
    private SaveDataManager saveDataManager;
    private Toast toast;
    private Spinner spinner;

    // Public Methods

    void Awake() {
        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
        toast = ServiceLocator.GetService<Toast>();
        spinner = ServiceLocator.GetService<Spinner>();
    }

    void Start() {
        if (saveDataManager.SocialAuthenticated) {
            CustomEvents.CustomEvent("social_auto_login");

            Social.localUser.Authenticate(success => {
                // The bool is appended as text, giving event names such as social_auto_login_True.
                CustomEvents.CustomEvent("social_auto_login_" + success);
            });
        }
    }

    public void ShowLeaderboard() {
        if (Social.localUser.authenticated) {
            saveDataManager.SocialAuthenticated = true;
            StartCoroutine(DoShowLeaderboard());
        }
        else {
            spinner.Show();
            CustomEvents.CustomEvent("ranking_auth_try");

            Social.localUser.Authenticate(success => {
                // The result is stored either way, so a failed sign-in also turns off the silent
                // sign-in at the next start.
                saveDataManager.SocialAuthenticated = success;
                spinner.Hide();

                if (!success) {
                    toast.Enqueue("Failed to Authenticate", 1f);
                    CustomEvents.CustomEvent("ranking_auth_failure");
                } else {
                    StartCoroutine(DoShowLeaderboard());
                    CustomEvents.CustomEvent("ranking_auth_success");
                }
            });
        }
    }

    IEnumerator DoShowLeaderboard() {
        spinner.Show();
        ReportScores();
        // Half a second passes between reporting and opening the UI, with the spinner shown.
        yield return new WaitForSeconds(0.5f);
        spinner.Hide();

        try {
            Social.ShowLeaderboardUI();
        }
        catch (Exception e) {
            toast.Enqueue("Check your Play Games Services", 1f);
            Debug.LogException(e);
        }
    }

    public void ReportScores() {
        if (!Social.localUser.authenticated) {
            Debug.Log("SocialManager: not authenticated");

            return;
        }

        try {
            // The results of both reports are ignored, and an exception is logged rather than
            // passed to the caller.
            Social.ReportScore(saveDataManager.BestKills, "LEADERBOARD_MOST_KILLED_ID", success => {});
            Social.ReportScore(saveDataManager.BestSize, "LEADERBOARD_LARGEST_SIZE_ID", success => {});
            Debug.Log("SocialManager: scores reported");
        }
        catch(Exception e) {
            Debug.LogException(e);
        }
    }
}
