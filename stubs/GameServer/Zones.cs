// Stand-in for the game's servers: the accounts, the central zone login and the simulator zone login.
using System;
using System.Collections.Generic;
using System.Linq;
using Net.Protocol;
using Sfs2X.Core;
using Sfs2X.Util;
using Thrift.Protocol;

namespace GameServer
{
    /// <summary>A player's account; stand-in opponents are accounts too. Gold is in hundredths, as the client counts it.</summary>
    internal class Account
    {
        public long Id;
        public LoginType Type;
        public string ExternalId = string.Empty;
        public string Password;
        public string Token;
        public string Key;
        public string Name;
        public bool Guest;
        public bool Bot;
        public bool Confirmed;
        public bool HasCharacter;
        public Body Body;
        public List<Item> Owned = new List<Item>();
        public List<int> Emotions = new List<int>();
        public long Chips;
        public long Gold;
        public int Tickets;
        public short Level = 1;
        public long Xp;
        public int[] Played = new int[2];
        public int[] Won = new int[2];
        public long[] MaxWin = new long[2];
        public long[] MaxBet = new long[2];
        public Seat Seat;
        public Dictionary<int, long> LastStacks = new Dictionary<int, long>();
        public int Gift;
        public int DaysInGame;
        public int AdsStep;
        public DateTime FortuneAt;
        public DateTime DailyAt;
        public DateTime LastDaily;
        public DateTime AdsAt;
        public List<CompetitionResult> Rewards = new List<CompetitionResult>();
        public HashSet<int> Achievements = new HashSet<int>();

        public UserId UserId
        {
            get { return new UserId { Id = Id, LoginType = Type, ExternalId = ExternalId }; }
        }
    }

    public partial class Server
    {
        private const int SocialNotInitialized = SystemConstants.RESULT_CHARACTER_NOT_INITIALAZED_YET;
        private const int NotCreated = SystemConstants.RESULT_CHARACTER_NOT_CREATED_YET;
        private readonly List<Account> _accounts = new List<Account>();
        private long _nextId = 1;

        private Account NewAccount(LoginType type, string externalId, string name)
        {
            var a = new Account { Id = _nextId++, Type = type, ExternalId = externalId ?? string.Empty, Name = name };
            a.Key = "S" + a.Id + "-" + Guid.NewGuid().ToString("N");
            _accounts.Add(a);
            return a;
        }

        private Account Find(long id)
        {
            return _accounts.Find(a => a.Id == id);
        }

        private Account FindEmail(string email)
        {
            return _accounts.Find(a => a.Type == LoginType.EMAIL && string.Equals(a.ExternalId, email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The seeded e-mail accounts and the stand-in opponents at the tables.</summary>
        private void Setup()
        {
            var player = NewAccount(LoginType.EMAIL, "player@test.example", "player");
            player.Password = "secret";
            player.Confirmed = true;
            MakeCharacter(player, 1, 1, StartItems(1));
            player.Chips = 100000;
            player.Gold = 500000;
            player.Tickets = 10;
            player.Level = 5;
            player.Xp = 1490;
            string[] names = { "Viktor", "Anna", "Oleg" };
            CreateTables();
            for (int i = 0; i < _tables.Count; i++)
            {
                sbyte gender = (sbyte)((i + 1) % 2);
                var bot = NewAccount(LoginType.None, "bot" + _tables[i].Id, names[i % names.Length]);
                bot.Bot = true;
                MakeCharacter(bot, gender, (short)(gender == 1 ? 1 : 2), StartItems(gender));
                bot.Level = (short)(3 + i);
                bot.Xp = FromXp(bot.Level);
                _tables[i].SeatBot(bot);
            }
            // A second stand-in for the classic table, deeper and shoving, who sits down with the first player there
            // (three players: side pots); and an e-mail account too poor for any table.
            var boris = NewAccount(LoginType.None, "bot" + _tables[1].Id + "b", "Boris");
            boris.Bot = true;
            MakeCharacter(boris, 1, 1, StartItems(1));
            boris.Level = 4;
            boris.Xp = FromXp(boris.Level);
            _tables[1].Reserve(boris, 3, true);
            var poor = NewAccount(LoginType.EMAIL, "poor@test.example", "poor");
            poor.Password = "secret";
            poor.Confirmed = true;
            MakeCharacter(poor, 1, 1, StartItems(1));
            poor.Chips = 300;
        }

        private void OnLogin(Session s, TBase msg)
        {
            Log(s, "<- login " + Describe(msg));
            switch (msg)
            {
                case GuestLoginRequest g:
                    var guest = _accounts.Find(a => a.Guest &&
                        ((!string.IsNullOrEmpty(g.Session) && a.Key == g.Session) || (!string.IsNullOrEmpty(g.UserToken) && a.Token == g.UserToken)));
                    if (guest == null)
                    {
                        guest = NewAccount(LoginType.None, string.Empty, null);
                        guest.Name = "Guest " + guest.Id;
                        guest.Guest = true;
                        guest.Token = g.UserToken;
                    }
                    Welcome(s, guest);
                    break;
                case LoginInfo info when info.Type == LoginType.EMAIL:
                    var account = FindEmail(info.ExternalUserId);
                    if (account == null)
                        LoginError(s, 2, "Unknown e-mail");
                    else if (account.Password != info.Password)
                        LoginError(s, 3, "Wrong password");
                    else
                        Welcome(s, account);
                    break;
                case LoginInfo info:
                    var social = _accounts.Find(a => a.Type == info.Type && a.ExternalId == info.ExternalUserId && !a.Bot)
                        ?? NewAccount(info.Type, info.ExternalUserId, info.Type + " " + info.ExternalUserId);
                    social.Confirmed = true;
                    Welcome(s, social);
                    break;
                case Greeting greeting:
                    SimulatorLogin(s, greeting);
                    break;
                default:
                    LoginError(s, SystemConstants.RESULT_INVALID_COMMAND, "Unknown login");
                    break;
            }
        }

        /// <summary>The central zone's answer: the session key and where the simulator is.</summary>
        private void Welcome(Session s, Account a)
        {
            var session = new WelcomeSession { Session = a.Key, Host = "127.0.0.1", Port = _sfsPort };
            var evt = SfsWire.Event(SFSEvent.LOGIN);
            evt.PutSFSObject("data", Wrap(session));
            Log(s, "-> login " + Describe(session));
            Write(s, evt);
        }

        private void LoginError(Session s, int code, string message)
        {
            var evt = SfsWire.Event(SFSEvent.LOGIN_ERROR);
            evt.PutInt("errorCode", code);
            evt.PutUtfString("errorMessage", message);
            Log(s, "-> loginError " + code + " " + message);
            Write(s, evt);
        }

        /// <summary>
        /// Welcome 200, 119 (a new social account), 120 (a new guest or e-mail account) or 100 (still
        /// seated, the client asked to restore), the room list, then the lobby data.
        /// </summary>
        private void SimulatorLogin(Session s, Greeting greeting)
        {
            var a = _accounts.Find(x => x.Key == greeting.Session && !x.Bot);
            if (a == null)
            {
                LoginError(s, SystemConstants.RESULT_INVALID_SESSION_KEY, "Unknown session");
                return;
            }
            foreach (var old in _clients.Where(c => c != s && c.Account == a).ToList())
            {
                Disconnected(old);
                old.Client.Close();
            }
            s.Account = a;
            int code = a.HasCharacter ? SystemConstants.RESULT_OK : a.Type == LoginType.VK || a.Type == LoginType.OK || a.Type == LoginType.FB ? SocialNotInitialized : NotCreated;
            if (a.Seat != null && greeting.RestoreIfPossible)
                code = SystemConstants.RESULT_ALREADY_AT_THE_TABLE;
            else if (a.Seat != null)
                a.Seat.Table.StandUp(a.Seat, false);

            var welcome = new Welcome { UserId = a.UserId, ResultCode = code, Messages = new List<string>(), Confirmed = a.Confirmed };
            var evt = SfsWire.Event(SFSEvent.LOGIN);
            evt.PutSFSObject("data", Wrap(welcome));
            SfsWire.AddRoom(evt, Room(LobbyRoom));
            foreach (var table in _tables)
                SfsWire.AddRoom(evt, Room(table.RoomId));
            Log(s, "-> login " + Describe(welcome));
            Write(s, evt);

            Send(s, new Rules { RuleList = _tables.Select(t => t.Rule).ToList() });
            if (a.HasCharacter)
            {
                Owner(s);
                Send(s, WardrobeOf(a));
            }
            Send(s, new TableInfos { TableInfoList = _tables.Select(Info).ToList() });
            RollCompetitions();
            foreach (var reward in a.Rewards)
                Send(s, reward);
            if (code == SystemConstants.RESULT_ALREADY_AT_THE_TABLE)
            {
                var table = a.Seat.Table;
                s.Table = table;
                table.Members.Add(s);
                RoomEvent(s, SFSEvent.ROOM_JOIN, table.RoomId);
                table.Restore(a.Seat, s);
            }
        }
    }
}
