// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms.ILocalUser (sign-in and leaderboards): not the real engine.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// The signed-in (or not yet signed-in) player.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    /// <summary>
    /// The social API, answered by the active platform (Play Games once activated). Sign-in
    /// answers on the next frame: success if a platform is active. Scores keep the best per
    /// leaderboard id.
    /// </summary>
    public static class Social
    {
        private static readonly LocalUser user = new LocalUser();

        /// <summary>
        /// Host side: the best score reported per leaderboard id.
        /// </summary>
        public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        /// <summary>
        /// Host side: how many times the leaderboard UI has been shown.
        /// </summary>
        public static int LeaderboardShows { get; private set; }

        /// <summary>
        /// Set by PlayGamesPlatform.Activate.
        /// </summary>
        internal static bool PlatformActive { get; set; }

#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void SubscribeReset()
        {
            EngineHost.OnReset += () =>
            {
                PlatformActive = false;
                user.authenticated = false;
                Scores.Clear();
                LeaderboardShows = 0;
            };
        }
#pragma warning restore CA2255

        public static ILocalUser localUser
        {
            get { return user; }
        }

        /// <summary>
        /// Keeps the score if it beats the board's best; answers true on the next frame.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!Scores.TryGetValue(board, out long best) || score > best)
            {
                Scores[board] = score;
            }
            Debug.Log("Social: score " + score + " reported to " + board);
            EngineHost.Post(() => callback?.Invoke(true));
        }

        /// <summary>
        /// Prints every board with its best score (the leaderboard screen).
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            LeaderboardShows++;
            Console.WriteLine("[Leaderboards]");
            if (Scores.Count == 0)
            {
                Console.WriteLine("  (no scores)");
            }
            foreach (KeyValuePair<string, long> board in Scores)
            {
                Console.WriteLine("  " + board.Key + ": " + board.Value);
            }
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social: authenticating");
                EngineHost.Post(() =>
                {
                    authenticated = PlatformActive;
                    Debug.Log("Social: authenticated: " + authenticated);
                    callback?.Invoke(authenticated);
                });
            }
        }
    }
}
