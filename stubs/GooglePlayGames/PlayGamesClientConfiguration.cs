// Stand-in for Google Play Games' GooglePlayGames.BasicApi.PlayGamesClientConfiguration (client settings): not the real plugin.
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The client settings; the game uses the defaults, so it holds nothing.
    /// </summary>
    public struct PlayGamesClientConfiguration
    {
        /// <summary>
        /// Makes a configuration.
        /// </summary>
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
