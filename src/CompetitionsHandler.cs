/*
 * Runs the competitions screen. It binds the player's ticket count to a label and, once all
 * competitions have loaded, passes each one to its daily, weekly or monthly card. For each
 * competition it looks up the current player's entry by user id and gives the card the finish
 * time, both jackpots and the player's place and score. The cards call ShowRaiting to open the
 * rating window for their type.
 */
using System;
using AssetsCore;
using Net.Protocol;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class CompetitionsHandler : MonoBehaviour
{
    [SerializeField]
    private Text _playerTickets;

    // Competitions

    [SerializeField]
    private CompetitionElementUI _dailyCompetition;

    [SerializeField]
    private CompetitionElementUI _weeklyCompetition;

    [SerializeField]
    private CompetitionElementUI _monthlyCompetition;

    [SerializeField]
    private RaitingWindow _ratingWindow;

    [SerializeField]
    private GameObject _raiting;

    /// <summary>
    /// Called from a joined card's frame button.
    /// </summary>
    public void ShowRaiting(ECompetitionType type)
    {
        _ratingWindow.ShowWindow(type);
    }

    private IDisposable _currentTicketsDisposable;

    void Start()
    {
        // Keeps the ticket label in step with Client.Tickets, formatted as the localized label, "
        // : " and the count; the subscription is disposed in OnDestroy.
        _currentTicketsDisposable = Client.Tickets.SubscribeToText(_playerTickets, x=> LocalizationUtil.Tr("Mobile.Tickets") + " : "+ x );

        // OnLoad runs once CompetitionsFactory reports that all competitions have loaded.
        CompetitionsFactory.CheckAll(OnLoad);
    }

    void OnDestroy()
    {
        if (_currentTicketsDisposable != null)
        {
            _currentTicketsDisposable.Dispose();
        }
    }

    void OnLoad()
    {
        foreach (var competition in Singleton<CompetitionsFactory>.Instance.Competitions.Values)
        {
            // The three cases differ only in which card they fill; other types are skipped.
            switch (competition.stat.type)
            {
                case ECompetitionType.DAILY:
                    var playerCompetition = competition.players.Find(x => x.id == Client.Player.UserId.Id);
                    var pos = 0;
                    long score = 0;
                    // A player missing from the list gets place 0, score 0 and hasJoined false, so
                    // the card offers to join.
                    if (playerCompetition != null)
                    {
                        pos = playerCompetition.pos;
                        score = playerCompetition.score;
                    }
                  
                    _dailyCompetition.Initialize(competition.stat.fTime, competition.stat.jpChips, competition.stat.jpGold, pos, score, playerCompetition != null);
                    break;
                case ECompetitionType.WEEKLY:
                     var playerWeeklyCompetition = competition.players.Find(x => x.id == Client.Player.UserId.Id);
                    var weeklyPos = 0;
                    long weeklyScore = 0;
                    if (playerWeeklyCompetition != null)
                    {
                        weeklyPos = playerWeeklyCompetition.pos;
                        weeklyScore = playerWeeklyCompetition.score;
                    }
                    _weeklyCompetition.Initialize(competition.stat.fTime, competition.stat.jpChips, competition.stat.jpGold, weeklyPos, weeklyScore, playerWeeklyCompetition != null);
                    break;
                case ECompetitionType.MONTHLY:
                    var playerMCompetition = competition.players.Find(x => x.id == Client.Player.UserId.Id);
                    var mPos = 0;
                    long mScore = 0;
                    if (playerMCompetition != null)
                    {
                         mPos = playerMCompetition.pos;
                         mScore = playerMCompetition.score;
                    }
                    _monthlyCompetition.Initialize(competition.stat.fTime, competition.stat.jpChips, competition.stat.jpGold, mPos, mScore, playerMCompetition != null);
                    break;
            }
        }
    }
}
