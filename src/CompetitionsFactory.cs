using System;
using System.Collections.Generic;
using AssetsCore;
using LitJson;
using UniRx;
using UnityEngine;

/// <summary>
/// Competition standings and past winners, loaded as JSON from the game's web server:
/// competitions.php?type=1 is the current daily board (2 weekly, 3 monthly), and
/// competitions.php?type=1&amp;date=2024-03-05 the finished board of that period.
/// </summary>
public class CompetitionsFactory : Singleton<CompetitionsFactory>
{
    public class Stat
    {
        public ECompetitionType type;
        // finish time (UTC), e.g. "2024-03-05.22:00:00"
        public string fTime;
        // time the board was computed; the same value means the same board
        public string cTime;
        public long jpChips;
        public long jpGold;
    }

    public class Member
    {
        public long id;
        public int pos;
        public string name;
        public long score;
        public long chips;
        public long gold;
        public string avatarUrl;
    }

    public class Competition
    {
        public Stat stat;
        public List<Member> players = new List<Member>();
        public List<Member> winners = new List<Member>();
    }

    public static readonly List<Competition> HistoryCompetitions = new List<Competition>();

    public readonly Dictionary<ECompetitionType, Competition> Competitions = new Dictionary<ECompetitionType, Competition>();

    private static int _loading;
    private static readonly List<Action> _callbacks = new List<Action>();
    private static readonly List<Action> _allCallbacks = new List<Action>();

    private static string Url
    {
        get { return (Client.IsTestBuild ? "http://test.poker.example" : "http://poker.example") + "/apache/vk_main/competitions.php?type="; }
    }

    public void Load(ECompetitionType type)
    {
        Get(Url + (int)type, competition => Competitions[type] = competition, null);
    }

    /// <summary>
    /// id is the type's number, date the period as "yyyy-MM-dd"; a missing period sends
    /// "HistoryNotFound".
    /// </summary>
    public void Load(string id, string date)
    {
        Get(Url + id + "&date=" + date, HistoryCompetitions.Add, () => MessageSystem.Send("HistoryNotFound"));
    }

    /// <summary>
    /// Calls back when no load is running any more; a failed load drops the waiting callbacks.
    /// </summary>
    public static void Check(Action callback)
    {
        if (_loading == 0)
            callback();
        else
            _callbacks.Add(callback);
    }

    /// <summary>
    /// Calls back once the daily, weekly and monthly boards are all loaded.
    /// </summary>
    public static void CheckAll(Action callback)
    {
        if (AllLoaded)
            callback();
        else
            _allCallbacks.Add(callback);
    }

    private static bool AllLoaded
    {
        get
        {
            var competitions = Instance.Competitions;
            return _loading == 0 && competitions.ContainsKey(ECompetitionType.DAILY) &&
                   competitions.ContainsKey(ECompetitionType.WEEKLY) && competitions.ContainsKey(ECompetitionType.MONTHLY);
        }
    }

    private void Get(string url, Action<Competition> onLoad, Action onError)
    {
        _loading++;
        ObservableWWW.Get(url).Subscribe(text =>
        {
            onLoad(JsonMapper.ToObject<Competition>(text));
            Done(true);
        }, e =>
        {
            Debug.LogError("Competitions " + url + ": " + e.Message);
            Done(false);
            if (onError != null)
                onError();
        });
    }

    private static void Done(bool ok)
    {
        _loading--;
        if (!ok)
            _callbacks.Clear();
        if (_loading == 0)
            Run(_callbacks);
        if (AllLoaded)
            Run(_allCallbacks);
    }

    private static void Run(List<Action> callbacks)
    {
        var list = callbacks.ToArray();
        callbacks.Clear();
        foreach (var callback in list)
            callback();
    }
}
