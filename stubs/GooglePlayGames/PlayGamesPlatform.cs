// Stand-in for Google Play Games' GooglePlayGames.PlayGamesPlatform (the Social platform): not the real plugin.
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// The Play Games platform. Activate makes it Social's active platform, which lets
    /// Social.localUser sign in.
    /// </summary>
    public sealed class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Debug.Log("PlayGamesPlatform: initialized");
        }

        public static PlayGamesPlatform Activate()
        {
            Social.PlatformActive = true;
            Debug.Log("PlayGamesPlatform: activated");
            return instance;
        }
    }
}
