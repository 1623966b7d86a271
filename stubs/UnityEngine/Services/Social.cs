// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): sign-in succeeds as a stand-in user,
// achievements and scores are kept in memory, and every call answers on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform _active;

        // The platform in use; the stand-in until a plug-in (Google Play Games) sets its own.
        public static ISocialPlatform Active
        {
            get { return _active ?? (_active = new StandInSocialPlatform()); }
            set { _active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return Active.CreateLeaderboard();
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore localUserScore { get; }
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        ILeaderboard CreateLeaderboard();
        void ShowAchievementsUI();
    }

    // The platform used when no plug-in has set Social.Active. A plug-in stand-in may derive from it.
    public class StandInSocialPlatform : ISocialPlatform
    {
        public const string UserId = "standin-user";
        public const string UserName = "Stand-in Player";

        private readonly StandInLocalUser _user = new StandInLocalUser();
        private readonly Dictionary<string, Achievement> _achievements = new Dictionary<string, Achievement>();
        private readonly Dictionary<string, long> _scores = new Dictionary<string, long>();

        public virtual ILocalUser localUser
        {
            get { return _user; }
        }

        public virtual void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievement a;
            if (!_achievements.TryGetValue(achievementID, out a))
            {
                a = new Achievement();
                a.id = achievementID;
                _achievements[achievementID] = a;
            }
            a.percentCompleted = Math.Max(a.percentCompleted, progress);
            Answer(callback, true);
        }

        // The best score of each board is kept.
        public virtual void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!_scores.TryGetValue(board, out best) || score > best)
            {
                _scores[board] = score;
            }
            Answer(callback, true);
        }

        public virtual void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] list = new List<Achievement>(_achievements.Values).ToArray();
            Answer(callback, list);
        }

        public virtual ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard(this);
        }

        public virtual void ShowAchievementsUI()
        {
            // In this stub it only logs, whereas Unity opens the platform's achievements screen.
            Debug.Log("Social: the achievements screen would show " + _achievements.Count + " achievement(s)");
        }

        internal long ScoreOf(string board)
        {
            long v;
            return board != null && _scores.TryGetValue(board, out v) ? v : 0;
        }

        internal static void Answer<T>(Action<T> callback, T value)
        {
            if (callback != null)
            {
                Engine.Post(() => callback(value));
            }
        }

        private class StandInLocalUser : ILocalUser
        {
            public string userName { get { return UserName; } }
            public string id { get { return UserId; } }
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                Engine.Post(() =>
                {
                    authenticated = true;
                    if (callback != null)
                    {
                        callback(true);
                    }
                });
            }
        }

        private class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100.0; } }
        }

        private class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
        }

        private class Leaderboard : ILeaderboard
        {
            private readonly StandInSocialPlatform _platform;
            private Score _localUserScore;

            public Leaderboard(StandInSocialPlatform platform)
            {
                _platform = platform;
            }

            public string id { get; set; }

            public IScore localUserScore
            {
                get { return _localUserScore; }
            }

            public void LoadScores(Action<bool> callback)
            {
                Engine.Post(() =>
                {
                    _localUserScore = new Score();
                    _localUserScore.leaderboardID = id;
                    _localUserScore.value = _platform.ScoreOf(id);
                    if (callback != null)
                    {
                        callback(true);
                    }
                });
            }
        }
    }
}
