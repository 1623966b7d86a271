// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the client configuration and the platform's set-up.
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// The Google Plus requirement is not kept, and Build gives an empty configuration.
            /// </summary>
            public Builder RequireGooglePlus()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform _instance;
        private static PlayGamesClientConfiguration _configuration;

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            Configuration = configuration;
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new PlayGamesPlatform(_configuration);
                return _instance;
            }
        }

        public PlayGamesClientConfiguration Configuration { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (_instance != null)
            {
                Debug.LogWarning("PlayGamesPlatform already initialized. Ignoring this call.");
                return;
            }
            _configuration = configuration;
        }

        /// <summary>
        /// Play Games makes this platform Social.Active here; this stub only logs and returns
        /// Instance.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            if (DebugLogEnabled)
                Debug.Log("Activating PlayGamesPlatform.");
            return Instance;
        }
    }
}
