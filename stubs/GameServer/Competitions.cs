// Stand-in for the game's servers: the daily, weekly and monthly competitions, their standings and history.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Net.Protocol;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>One period of a competition: who joined and the chips each has won since.</summary>
        private class Board
        {
            public int CompetitionId;
            public int Cost;
            public ECompetitionType Type;
            public DateTime Finish;
            public Dictionary<long, long> Scores = new Dictionary<long, long>();
        }

        /// <summary>When above zero, a running period lasts this long instead of the calendar's (tests); set before Start.</summary>
        public static TimeSpan CompetitionPeriod = TimeSpan.Zero;

        private static readonly int[] RewardShares = { 50, 30, 20 };
        private readonly List<Board> _boards = new List<Board>();
        private readonly List<CompetitionsFactory.Competition> _history = new List<CompetitionsFactory.Competition>();
        private DateTime _rollAt = DateTime.MaxValue;

        /// <summary>The finish of the period running at now (UTC): daily 22:00, weekly Monday 23:00, monthly the 2nd at 00:00.</summary>
        private static DateTime Finish(ECompetitionType type, DateTime now, bool calendar = false)
        {
            if (CompetitionPeriod > TimeSpan.Zero && !calendar)
                return now + CompetitionPeriod;
            var day = now.Date;
            switch (type)
            {
                case ECompetitionType.WEEKLY:
                    while (day.DayOfWeek != DayOfWeek.Monday)
                        day = day.AddDays(1);
                    return day.AddHours(23) > now ? day.AddHours(23) : day.AddDays(7).AddHours(23);
                case ECompetitionType.MONTHLY:
                    var second = new DateTime(now.Year, now.Month, 2);
                    return second > now ? second : second.AddMonths(1);
                default:
                    return day.AddHours(22) > now ? day.AddHours(22) : day.AddDays(1).AddHours(22);
            }
        }

        private static string FinishText(DateTime finish)
        {
            return finish.ToString("yyyy-MM-dd.HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Starts the boards (the catalogue's competitions, one per type) with the stand-in opponents entered and the
        /// last three calendar periods played by them as history; closes the periods that have ended: the top three share
        /// the jackpot and get a CompetitionResult. A timer rolls again at the next finish.
        /// </summary>
        private void RollCompetitions()
        {
            var now = DateTime.UtcNow;
            if (_boards.Count == 0)
            {
                foreach (ECompetitionType type in new[] { ECompetitionType.DAILY, ECompetitionType.WEEKLY, ECompetitionType.MONTHLY })
                {
                    string name = "competition" + type.ToString().Substring(0, 1) + type.ToString().Substring(1).ToLowerInvariant();
                    var entry = _catalogue.Competitions.Find(c => c.Type == name);
                    var board = new Board { Type = type, CompetitionId = entry.Id, Cost = entry.Cost, Finish = Finish(type, now) };
                    var past = Finish(type, now, true);
                    for (int i = 0; i < 3; i++)
                    {
                        past = type == ECompetitionType.MONTHLY ? past.AddMonths(-1) : past.AddDays(type == ECompetitionType.WEEKLY ? -7 : -1);
                        var played = new Board { Type = type, CompetitionId = board.CompetitionId, Cost = board.Cost, Finish = past };
                        foreach (var bot in _accounts.Where(a => a.Bot))
                            played.Scores[bot.Id] = _random.Next(1, 50) * 100;
                        _history.Insert(0, Close(played));
                    }
                    EnterBots(board);
                    _boards.Add(board);
                }
            }
            foreach (var board in _boards.Where(b => b.Finish <= now))
            {
                var standing = Close(board);
                long finish = new DateTimeOffset(board.Finish, TimeSpan.Zero).ToUnixTimeSeconds();
                foreach (var member in standing.winners)
                {
                    var result = new CompetitionResult { CompetitionId = board.CompetitionId, Position = member.pos, FinishTime = finish, RewardChips = member.chips, RewardGold = member.gold };
                    Find(member.id).Rewards.Add(result);
                    Send(_clients.Find(c => c.Account != null && c.Account.Id == member.id), result);
                }
                _history.Add(standing);
                board.Scores.Clear();
                board.Finish = Finish(board.Type, now);
                EnterBots(board);
            }
            var next = _boards.Min(b => b.Finish);
            if (next < _rollAt)
            {
                _rollAt = next;
                After(Math.Max(0, (next - now).TotalSeconds) + 0.1, () =>
                {
                    _rollAt = DateTime.MaxValue;
                    RollCompetitions();
                });
            }
        }

        /// <summary>The standing of a finished period: the top three share the jackpot.</summary>
        private CompetitionsFactory.Competition Close(Board board)
        {
            var standing = Standing(board);
            foreach (var member in standing.players.Take(RewardShares.Length))
            {
                member.chips = standing.stat.jpChips * RewardShares[member.pos - 1] / 100;
                member.gold = standing.stat.jpGold * RewardShares[member.pos - 1] / 100;
                standing.winners.Add(member);
            }
            return standing;
        }

        private void EnterBots(Board board)
        {
            foreach (var bot in _accounts.Where(a => a.Bot))
                board.Scores[bot.Id] = 0;
        }

        /// <summary>A board as the client's CompetitionsFactory reads it; the jackpot grows with the tickets paid in.</summary>
        private CompetitionsFactory.Competition Standing(Board board)
        {
            var competition = new CompetitionsFactory.Competition
            {
                stat = new CompetitionsFactory.Stat
                {
                    type = board.Type, fTime = FinishText(board.Finish), cTime = FinishText(DateTime.UtcNow),
                    jpChips = 1000L * board.Cost * board.Scores.Count, jpGold = 100L * board.Cost * board.Scores.Count
                }
            };
            int pos = 0;
            foreach (var score in board.Scores.OrderByDescending(x => x.Value).ThenBy(x => x.Key))
            {
                var a = Find(score.Key);
                competition.players.Add(new CompetitionsFactory.Member { id = a.Id, pos = ++pos, name = a.Name, score = score.Value, avatarUrl = string.Empty });
            }
            return competition;
        }

        private int JoinCompetition(Account a, int id)
        {
            RollCompetitions();
            var board = _boards.Find(b => b.CompetitionId == id);
            if (board == null)
                return SystemConstants.RESULT_COMPETITION_NOT_AVAILABLE;
            if (board.Scores.ContainsKey(a.Id))
                return SystemConstants.RESULT_ALREADY_JOINED_COMPETITION;
            if (a.Tickets < board.Cost)
                return SystemConstants.RESULT_NOT_ENOUGH_TICKETS;
            a.Tickets -= board.Cost;
            board.Scores[a.Id] = 0;
            return SystemConstants.RESULT_OK;
        }

        private void Score(Account a, long chips)
        {
            RollCompetitions();
            foreach (var board in _boards.Where(b => b.Scores.ContainsKey(a.Id)))
                board.Scores[a.Id] += chips;
        }

        /// <summary>competitions.php?type=N: the running board; with date=yyyy-MM-dd the finished one of that period, or null.</summary>
        private string CompetitionJson(string type, string date)
        {
            RollCompetitions();
            int number;
            int.TryParse(type, out number);
            CompetitionsFactory.Competition competition;
            if (string.IsNullOrEmpty(date))
            {
                var board = _boards.Find(b => (int)b.Type == number);
                competition = board != null ? Standing(board) : null;
            }
            else
                competition = _history.LastOrDefault(c => (int)c.stat.type == number && c.stat.fTime.StartsWith(date + ".", StringComparison.Ordinal));
            return competition != null ? LitJson.JsonMapper.ToJson(competition) : null;
        }
    }
}
