// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the client configuration and the platform's set-up.
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        private readonly bool _requireGooglePlus;

        private PlayGamesClientConfiguration(Builder builder)
        {
            _requireGooglePlus = builder.GooglePlus;
        }

        public bool IsRequiringGooglePlus
        {
            get { return _requireGooglePlus; }
        }

        public class Builder
        {
            internal bool GooglePlus;

            public Builder RequireGooglePlus()
            {
                GooglePlus = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(this);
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

        // True once Activate has made this the platform that Social uses.
        public static bool IsActive { get; private set; }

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

        public static PlayGamesPlatform Activate()
        {
            IsActive = true;
            if (DebugLogEnabled)
                Debug.Log("Activating PlayGamesPlatform.");
            return Instance;
        }
    }
}
