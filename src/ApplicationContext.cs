/*
 * Keeps one application-wide object alive across scene loads and starts the platform services
 * once. A duplicate is destroyed at once. The first instance limits release-build logging to
 * warnings and above, starts GameAnalytics, caps the frame rate at 60 and activates Google Play
 * Games; Firebase starts in Start.
 */
using UnityEngine;
using GameAnalyticsSDK;
using Firebase.Analytics;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public sealed class ApplicationContext : MonoBehaviour {
    private static ApplicationContext currentContext;

    void Awake() {
        if (currentContext != null && currentContext != this) {
            Debug.Log("New ApplicationContext will be destroyed");
            DestroyImmediate(gameObject);
        } else {
            if (!Application.isEditor) {
                Debug.unityLogger.filterLogType = LogType.Warning;
            }

            currentContext = this;
            DontDestroyOnLoad(gameObject);
            GameAnalytics.Initialize();
            Application.targetFrameRate = 60;
            InitGooglePlayGames();
        }
    }

    void Start() {
        FirebaseProxy.Initialize();
    }

    void InitGooglePlayGames() {
        var config = new PlayGamesClientConfiguration.Builder()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }
}
