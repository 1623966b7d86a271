// Stand-in for the game's servers: the lobby answers (tables, players, wardrobe, money, bonuses, competitions).
using System;
using System.Collections.Generic;
using System.Linq;
using Net.Protocol;
using Thrift.Protocol;

namespace GameServer
{
    public partial class Server
    {
        public static TimeSpan FortuneCooldown = TimeSpan.FromHours(4);
        public static TimeSpan AdsCooldown = TimeSpan.FromMinutes(10);

        private const long StartChips = 10000;
        private const long StartGold = 1000;
        private const int StartTickets = 3;
        private const int RequestInfo = SystemConstants.REQUEST_INFO_FROM_CLIENT;
        // chips of the fortune wheel's gifts, by gift id - 1 (the wheel's slot order)
        private static readonly long[] FortuneGifts = { 500, 1000, 250, 2000, 100, 5000, 750, 1500 };
        private readonly List<Table> _tables = new List<Table>();
        private Catalogue _catalogue;

        private void CreateTables()
        {
            // table id, room (catalogue template), rule, currency, small/big blind, language, level allowed
            AddTable(101, 1, GameCurrency.Chip, 10, 20, 2, 0);
            AddTable(102, 2, GameCurrency.Chip, 50, 100, 1, 2);
            AddTable(103, 3, GameCurrency.Gold, 100, 200, 2, 3);
        }

        private void AddTable(int id, int template, GameCurrency currency, long small, long big, int language, int level)
        {
            var rule = new Rule { RuleId = template, Currency = currency, SmallBet = small, BigBet = big, Entrance = 20, MaxStack = 100, MoveTime = 20 };
            var room = _catalogue.Room(template);
            _tables.Add(new Table(this, id, LobbyRoom + 1 + _tables.Count, template, rule, room.MaxPlayers, room.Newbie, language, level));
        }

        internal int NewbieLevel
        {
            get { return _catalogue.Config("global.newbie_level"); }
        }

        private static TableInfo Info(Table t)
        {
            return new TableInfo
            {
                TableId = t.Id, UpdateType = UpdateType.CHANGED, RuleId = t.Rule.RuleId, TemplateId = t.TemplateId, Language = t.Language,
                AverageBank = t.AverageBank, ConfirmedOnly = false, LevelAllowed = t.LevelAllowed, PlayerCount = t.PlayerCount
            };
        }

        /// <summary>A live update of one table to every player in the game.</summary>
        internal void TableChanged(Table t)
        {
            foreach (var s in _clients.Where(c => c.Account != null && c.Account.HasCharacter).ToList())
                Send(s, new TableInfos { TableInfoList = new List<TableInfo> { Info(t) } });
        }

        internal static long FromXp(int level)
        {
            return 50L * level * (level - 1);
        }

        internal Player ToPlayer(Account a)
        {
            var seat = a.Seat;
            int played = a.Played[0], won = a.Won[0], playedGold = a.Played[1], wonGold = a.Won[1];
            return new Player
            {
                UserId = a.UserId, Name = a.Name,
                GameProfile = new GameProfile
                {
                    Level = a.Level, FromXP = FromXp(a.Level), CurrentXP = a.Xp, ToXP = FromXp(a.Level + 1),
                    GamesTotalPlayedChips = played, GameswonChips = won, GameswonRateChips = (sbyte)(played > 0 ? won * 100 / played : 0),
                    GamesTotalPlayedGold = playedGold, GameswonGold = wonGold, GameswonRateGold = (sbyte)(playedGold > 0 ? wonGold * 100 / playedGold : 0),
                    MaxWinChips = a.MaxWin[0], MaxBetChips = a.MaxBet[0], MaxWinGold = a.MaxWin[1], MaxBetGold = a.MaxBet[1], VipExpirationTime = 0
                },
                Money = new Money { Chips = a.Chips, Gold = a.Gold, Stack = seat != null ? seat.Stack : 0 },
                Body = a.Body ?? new Body { Gender = 1, GearSetId = 1, ItemList = new List<Item>() },
                SocialProfile = new SocialProfile { AvatarUrl = string.Empty },
                Achievements = Achievements(a),
                TableId = seat != null ? seat.Table.Id : 0,
                Seat = seat != null ? seat.No : (sbyte)0,
                TableFlags = seat != null ? seat.Flags : 0,
                CompetitionTickets = a.Tickets,
                Abtest = 1
            };
        }

        /// <summary>Achievement ids packed eight to an entry, as ProfilePage reads them: id 1 is entry 0, bit 0.</summary>
        private static List<PlayerAchievement> Achievements(Account a)
        {
            var list = new List<PlayerAchievement>();
            for (int entry = 0; a.Achievements.Count > 0 && entry * 8 < Math.Max(32, a.Achievements.Max()); entry++)
                list.Add(new PlayerAchievement { Code = (sbyte)Enumerable.Range(0, 8).Where(b => a.Achievements.Contains(entry * 8 + b + 1)).Sum(b => 1 << b) });
            return list;
        }

        /// <summary>The catalogue's achievements: 1 first hand, 2 first win, 3, 4, 5 a win with a flush, full house, royal flush, 6 a wardrobe purchase.</summary>
        private void Award(Account a, int id, Session s)
        {
            if (a.Achievements.Add(id))
                Send(s, new NewPlayerAchievement { Value = id });
        }

        internal static CreatePlayers Players(IEnumerable<Player> players)
        {
            return new CreatePlayers { PlayerList = players.ToList() };
        }

        /// <summary>The owner's own record, which carries the wallet (chips, gold, tickets).</summary>
        internal void Owner(Session s)
        {
            if (s != null && s.Account != null)
                Send(s, Players(new[] { ToPlayer(s.Account) }));
        }

        private static Wardrobe WardrobeOf(Account a)
        {
            return new Wardrobe { Body = a.Body, ItemList = a.Owned, Emotions = new Emotions { EmotionsList = a.Emotions.Select(id => new Emotion { Id = id }).ToList() } };
        }

        internal void Result(Session s, int request, int code)
        {
            Send(s, new Result { RequestCode = request, ResultCode = code });
        }

        private void Advanced(Session s, int request, int code, params (ResultParamType Type, long Value)[] values)
        {
            Send(s, new AdvancedResult { RequestCode = request, ResultCode = code, ParamList = values.Select(v => new ResultParam { Type = v.Type, Value = v.Value.ToString() }).ToList() });
        }

        internal static long Wallet(Account a, GameCurrency currency)
        {
            return currency == GameCurrency.Chip ? a.Chips : currency == GameCurrency.Gold ? a.Gold : 0;
        }

        internal static void Earn(Account a, GameCurrency currency, long amount)
        {
            if (currency == GameCurrency.Chip)
                a.Chips += amount;
            else if (currency == GameCurrency.Gold)
                a.Gold += amount;
        }

        internal static bool Pay(Account a, GameCurrency currency, long amount)
        {
            if (amount < 0 || Wallet(a, currency) < amount)
                return false;
            Earn(a, currency, -amount);
            return true;
        }

        private static Item Copy(Item item)
        {
            return new Item { Id = item.Id, Channels = new List<sbyte>(item.Channels ?? new List<sbyte>()) };
        }

        /// <summary>The catalogue's start items of a gender, one per group, as a new character would pick them.</summary>
        private List<Item> StartItems(int gender)
        {
            return _catalogue.Gears.Values.Where(g => g.Start && g.Gender == gender).GroupBy(g => g.Group)
                .Select(g => new Item { Id = g.First().Id, Channels = new List<sbyte>(g.First().Channels) }).ToList();
        }

        private void MakeCharacter(Account a, sbyte gender, short gearSet, List<Item> items)
        {
            a.Body = new Body { Gender = gender, GearSetId = gearSet, ItemList = items.Select(Copy).ToList() };
            a.Owned = items.Select(Copy).ToList();
            a.Emotions = _catalogue.Emotions.Values.Where(e => e.Price == 0).Select(e => e.Id).ToList();
            a.HasCharacter = true;
            a.Chips = StartChips;
            a.Gold = StartGold;
            a.Tickets = StartTickets;
        }

        private void OnExtension(Session s, TBase msg)
        {
            Log(s, "<- " + Describe(msg));
            var a = s.Account;
            if (a == null || msg == null || msg is KeepAlive)
                return;
            switch (msg)
            {
                case GetPlayersAccounts m:
                    Send(s, Players((m.UserIdList ?? new List<UserId>()).Select(u => Find(u.Id)).Where(x => x != null).Select(ToPlayer)));
                    break;
                case GuysAtTable m:
                    var guys = _tables.Find(t => t.Id == m.TableId);
                    if (guys != null)
                        Send(s, guys.Players());
                    break;
                case GetLastStack m:
                    var at = m.TableId != 0 ? _tables.Find(t => t.Id == m.TableId) : s.Table;
                    long last;
                    a.LastStacks.TryGetValue(at != null ? at.Id : 0, out last);
                    Advanced(s, SystemConstants.REQUEST_GET_LAST_STACK, SystemConstants.RESULT_OK, (ResultParamType.LastStack, last));
                    break;
                case TakeASeat m:
                    if (s.Table == null)
                        Result(s, SystemConstants.REQUEST_TAKE_A_SEAT, SystemConstants.RESULT_NOT_ENTERED_TO_THE_ROOM_YET);
                    else
                        s.Table.TakeSeat(s, m.Seat, m.Stack, m.AutoRefill);
                    break;
                case QuickGame _:
                    QuickGame(s);
                    break;
                case Move m:
                    if (s.Table != null)
                        s.Table.OnMove(s, m);
                    else if (m.Action == (int)MoveAction.WAIT_BB)
                        s.WaitBB = m.Dibs == 1;
                    break;
                case ChatMessage m:
                    if (s.Table != null)
                        s.Table.Broadcast(new ChatMessage { Text = m.Text, Sender = a.UserId, Type = ChatType.PUBLIC, Group = ChatGroup.PLAYER }, s);
                    break;
                case PlayEmotion m:
                    if (s.Table != null && (a.Emotions.Contains(m.EmotionId) || _catalogue.Price(_catalogue.Emotions, m.EmotionId) == 0))
                        s.Table.Broadcast(new EmotionPlayed { Caster = a.UserId, Emotion = new Emotion { Id = m.EmotionId } });
                    else
                        Result(s, SystemConstants.REQUEST_PLAY_EMOTION, SystemConstants.RESULT_ITEM_NOT_AVAILABLE);
                    break;
                case CreateCharacter m:
                    Create(s, m.Gender, m.GearSetId, m.StartItems, null, SystemConstants.REQUEST_CREATE_CHARACTER);
                    break;
                case InitCharacter m:
                    Create(s, m.Gender, (short)(m.Gender == 1 ? 1 : 2), m.StartItems, m.FirstName, SystemConstants.REQUEST_INIT_CHARACTER);
                    break;
                case Buy m:
                    if (Buy(a, m.ItemList, m.Emotions))
                        Award(a, 6, s);
                    Send(s, WardrobeOf(a));
                    Owner(s);
                    break;
                case Dress m:
                    Dress(a, m.ItemList ?? new List<Item>());
                    Send(s, WardrobeOf(a));
                    break;
                case SetNickname m:
                    SetNickname(s, (m.Nickname ?? string.Empty).Trim());
                    break;
                case UpgradeAccount m:
                    int upgraded = Upgrade(a, m);
                    Result(s, SystemConstants.REQUEST_UPGRADE_ACCOUNT, upgraded);
                    // A new e-mail account gets the confirmation letter.
                    if (upgraded == SystemConstants.RESULT_OK && !a.Confirmed)
                        Send(s, new EmailConfirmation { Result = EmailConfirmationResult.Delivered });
                    break;
                case JoinCompetition m:
                    Result(s, SystemConstants.REQUEST_COMPETITION, JoinCompetition(a, m.CompetitionId));
                    Owner(s);
                    break;
                case AcquireCompetitionReward m:
                    var reward = a.Rewards.Find(r => r.CompetitionId == m.CompetitionId && r.FinishTime == m.FinishTime);
                    if (reward != null)
                    {
                        a.Rewards.Remove(reward);
                        a.Chips += reward.RewardChips;
                        a.Gold += reward.RewardGold;
                        Owner(s);
                    }
                    break;
                case GetPlayer m:
                    var other = Find(m.Id);
                    if (other != null)
                        Send(s, new GetPlayerResponse { Player = ToPlayer(other) });
                    break;
                case InfoFromClient m:
                    Bonuses(s, m.Flags);
                    break;
                case InAppPurchase _:
                    // nothing is paid here: the receipt is never valid
                    Result(s, SystemConstants.REQUEST_TOP_UP, SystemConstants.RESULT_INVALID_SIGNATURE);
                    break;
            }
        }

        /// <summary>A new character from the chosen gender and start items; CreateCharacter answers Result 7, InitCharacter 37.</summary>
        private void Create(Session s, sbyte gender, short gearSet, List<Item> items, string name, int request)
        {
            var a = s.Account;
            if (a.HasCharacter)
            {
                Result(s, request, SystemConstants.RESULT_OUT_OF_ORDER_REQUEST);
                return;
            }
            items = (items ?? new List<Item>()).Where(i => i != null && (_catalogue.Gears.Count == 0 ||
                (_catalogue.Gears.ContainsKey(i.Id) && _catalogue.Gears[i.Id].Start && _catalogue.Gears[i.Id].Gender == gender))).ToList();
            MakeCharacter(a, gender, gearSet, items);
            if (!string.IsNullOrEmpty(name))
                a.Name = name;
            Result(s, request, SystemConstants.RESULT_OK);
            Send(s, WardrobeOf(a));
            Owner(s);
        }

        private bool Buy(Account a, List<Item> items, List<int> emotions)
        {
            int owned = a.Owned.Count;
            foreach (var item in items ?? new List<Item>())
            {
                Catalogue.Entry gear;
                if (_catalogue.Gears.TryGetValue(item.Id, out gear) && !a.Owned.Exists(o => o.Id == item.Id) && Pay(a, gear.Currency, gear.Price))
                    a.Owned.Add(Copy(item));
            }
            foreach (int id in emotions ?? new List<int>())
            {
                Catalogue.Entry emotion;
                if (_catalogue.Emotions.TryGetValue(id, out emotion) && !a.Emotions.Contains(id) && Pay(a, emotion.Currency, emotion.Price))
                    a.Emotions.Add(id);
            }
            return a.Owned.Count > owned;
        }

        /// <summary>Wears the owned or free items sent; their colour channels are kept on the owned item too.</summary>
        private void Dress(Account a, List<Item> items)
        {
            var worn = new List<Item>();
            foreach (var item in items)
            {
                var owned = a.Owned.Find(o => o.Id == item.Id);
                if (owned == null && _catalogue.Price(_catalogue.Gears, item.Id) != 0)
                    continue;
                if (owned != null)
                    owned.Channels = Copy(item).Channels;
                worn.Add(Copy(item));
            }
            a.Body.ItemList = worn;
        }

        /// <summary>The price is the catalogue's "global.nickname_change_price", in gold hundredths.</summary>
        private void SetNickname(Session s, string name)
        {
            var a = s.Account;
            long price = _catalogue.Config("global.nickname_change_price");
            if (name.Length == 0 || name.Length > 24)
                Result(s, SystemConstants.REQUEST_SET_NICKNAME, SystemConstants.RESULT_NOT_CORRECT_FIRSTNAME);
            else if (!Pay(a, GameCurrency.Gold, price))
                Result(s, SystemConstants.REQUEST_SET_NICKNAME, SystemConstants.RESULT_NOT_ENOUGH_GOLD);
            else
            {
                a.Name = name;
                Result(s, SystemConstants.REQUEST_SET_NICKNAME, SystemConstants.RESULT_OK);
                Owner(s);
            }
        }

        /// <summary>A guest becomes an e-mail or social account; 238 when that account exists already.</summary>
        private int Upgrade(Account a, UpgradeAccount m)
        {
            if (!a.Guest)
                return SystemConstants.RESULT_OUT_OF_ORDER_REQUEST;
            if (m.LoginType == LoginType.EMAIL)
            {
                if (string.IsNullOrEmpty(m.Email) || !m.Email.Contains("@") || string.IsNullOrEmpty(m.Password))
                    return SystemConstants.RESULT_NOT_CORRECT_EMAIL;
                if (FindEmail(m.Email) != null)
                    return SystemConstants.RESULT_USER_EXISTS;
                a.ExternalId = m.Email;
                a.Password = m.Password;
                a.Confirmed = false;
            }
            else
            {
                if (string.IsNullOrEmpty(m.ExternalUserId))
                    return SystemConstants.RESULT_INVALID_USER;
                if (_accounts.Exists(x => x.Type == m.LoginType && x.ExternalId == m.ExternalUserId))
                    return SystemConstants.RESULT_USER_EXISTS;
                a.ExternalId = m.ExternalUserId;
                a.Confirmed = true;
            }
            a.Type = m.LoginType;
            a.Guest = false;
            return SystemConstants.RESULT_OK;
        }

        /// <summary>A quick game seats the player at the fullest table it may play at, with the smallest buy-in.</summary>
        private void QuickGame(Session s)
        {
            var a = s.Account;
            var table = a.Seat != null ? null : _tables.Where(t => t.Admits(a) && t.PlayerCount < t.MaxPlayers && Wallet(a, t.Rule.Currency) >= t.BuyIn(a))
                .OrderByDescending(t => t.PlayerCount).FirstOrDefault();
            if (table == null)
            {
                Result(s, SystemConstants.REQUEST_QUICK_GAME, SystemConstants.RESULT_INVALID_TABLE);
                return;
            }
            Join(s, table.RoomId, -1);
            table.TakeSeat(s, 0, table.BuyIn(a), true);
            Result(s, SystemConstants.REQUEST_QUICK_GAME, SystemConstants.RESULT_OK);
        }

        /// <summary>
        /// InfoFromClient: the daily bonus and fortune gift timers (78, 79), their gifts (200 with the gift id or the
        /// day), and the ads bonus (AdsBonusId, AdsBonusSecondsLeft).
        /// </summary>
        private void Bonuses(Session s, int flags)
        {
            var a = s.Account;
            var now = DateTime.UtcNow;
            Func<InfoFromClientFlags, bool> has = f => (flags & (int)f) != 0;
            var available = new List<(ResultParamType, long)>();
            bool dailyReady = now >= a.DailyAt;
            int day = a.LastDaily.Date == now.Date.AddDays(-1) ? a.DaysInGame + 1 : 1;

            if (has(InfoFromClientFlags.CanGetFortuneGift))
            {
                if (a.Gift != 0 || now >= a.FortuneAt)
                    available.Add((ResultParamType.FortuneGiftSecondsLeft, 0));
                else
                    FortuneTimer(s, now);
            }
            if (has(InfoFromClientFlags.CanGetDailyBonus))
            {
                if (dailyReady)
                {
                    available.Add((ResultParamType.DailyBonusDaysInGame, day));
                    available.Add((ResultParamType.DailyBonusSecondsLeft, 0));
                }
                else if (a.Gift == 0)
                {
                    // while a drawn gift waits the wheel is spinning, and it closes on any code but 200
                    Advanced(s, RequestInfo, SystemConstants.RESULT_CANT_DAILY_BONUS, (ResultParamType.DailyBonusDaysInGame, a.DaysInGame), (ResultParamType.DailyBonusSecondsLeft, Seconds(a.DailyAt - now)));
                }
            }
            if (available.Count > 0)
                Advanced(s, RequestInfo, SystemConstants.RESULT_OK, available.ToArray());

            if (has(InfoFromClientFlags.RequestDailyBonus))
            {
                if (dailyReady)
                {
                    a.DaysInGame = day;
                    a.LastDaily = now;
                    a.DailyAt = now.Date.AddDays(1);
                    var bonus = _catalogue.DailyBonus.Find(d => d.Position == Math.Min(day, 7));
                    a.Chips += bonus.Chips;
                    a.Tickets += bonus.Tickets;
                    Owner(s);
                }
                Advanced(s, RequestInfo, SystemConstants.RESULT_CANT_DAILY_BONUS, (ResultParamType.DailyBonusDaysInGame, a.DaysInGame), (ResultParamType.DailyBonusSecondsLeft, Seconds(a.DailyAt - now)));
            }
            if (has(InfoFromClientFlags.RequestFortuneGift))
            {
                if (a.Gift == 0 && now >= a.FortuneAt)
                    a.Gift = 1 + _random.Next(FortuneGifts.Length);
                if (a.Gift != 0)
                    Advanced(s, RequestInfo, SystemConstants.RESULT_OK, (ResultParamType.FortuneGiftId, a.Gift));
                else
                    FortuneTimer(s, now);
            }
            if (has(InfoFromClientFlags.AcquireFortuneGift))
            {
                if (a.Gift != 0)
                {
                    a.Chips += FortuneGifts[a.Gift - 1];
                    a.Gift = 0;
                    a.FortuneAt = now + FortuneCooldown;
                    Owner(s);
                }
                FortuneTimer(s, now);
            }
            if (has(InfoFromClientFlags.CanGetAdsBonus) || has(InfoFromClientFlags.AcquireAdsBonus) || has(InfoFromClientFlags.AcquireAdsBonusX2))
                AdsBonus(s, now, has(InfoFromClientFlags.CanGetAdsBonus) ? 0 : has(InfoFromClientFlags.AcquireAdsBonusX2) ? 2 : 1);
        }

        private void FortuneTimer(Session s, DateTime now)
        {
            long seconds = Seconds(s.Account.FortuneAt - now);
            Advanced(s, RequestInfo, SystemConstants.RESULT_CANT_FORTUNE_GIFT, (ResultParamType.FortuneGiftHoursLeft, seconds / 3600), (ResultParamType.FortuneGiftSecondsLeft, seconds));
        }

        private static long Seconds(TimeSpan span)
        {
            return Math.Max(0, (long)Math.Ceiling(span.TotalSeconds));
        }

        /// <summary>The ads bonus steps through the catalogue's ads orders; factor 0 only asks, 1 or 2 acquires.</summary>
        private void AdsBonus(Session s, DateTime now, int factor)
        {
            var a = s.Account;
            var orders = _catalogue.AdsOrders;
            if (orders.Count == 0)
                return;
            int code = SystemConstants.RESULT_OK;
            if (factor > 0 && now < a.AdsAt)
                code = SystemConstants.RESULT_CANT_ADS_BONUS;
            else if (factor > 0)
            {
                a.Chips += orders[a.AdsStep % orders.Count].Chips * factor;
                a.AdsStep = (a.AdsStep + 1) % orders.Count;
                a.AdsAt = now + AdsCooldown;
                Owner(s);
            }
            Advanced(s, RequestInfo, code, (ResultParamType.AdsBonusId, orders[a.AdsStep % orders.Count].Id), (ResultParamType.AdsBonusSecondsLeft, Seconds(a.AdsAt - now)));
        }

        /// <summary>Called by a table after each hand for every player dealt in: statistics, experience, levels, competition scores.</summary>
        internal void HandPlayed(Seat seat, GameCurrency currency, long win, RankingEnum? hand)
        {
            var a = seat.Account;
            if (a.Bot)
                return;
            int c = currency == GameCurrency.Gold ? 1 : 0;
            a.Played[c]++;
            a.Won[c] += win > 0 ? 1 : 0;
            a.MaxWin[c] = Math.Max(a.MaxWin[c], win);
            a.MaxBet[c] = Math.Max(a.MaxBet[c], seat.Total);
            a.Xp += win > 0 ? 20 : 10;
            short level = a.Level;
            while (a.Xp >= FromXp(a.Level + 1))
                a.Level++;
            if (a.Level > level)
                Send(seat.Session, new NewPlayerLevel { Level = a.Level });
            if (win > seat.Total)
                Score(a, win - seat.Total);
            Award(a, 1, seat.Session);
            if (win > 0)
                Award(a, 2, seat.Session);
            if (win > 0 && (hand == RankingEnum.Flush || hand == RankingEnum.FullHouse || hand == RankingEnum.RoyalFlush))
                Award(a, hand == RankingEnum.Flush ? 3 : hand == RankingEnum.FullHouse ? 4 : 5, seat.Session);
        }
    }
}
