// Stand-in for the game's servers: a poker table, its seats and the hands of Texas hold'em played at it.
using System;
using System.Collections.Generic;
using System.Linq;
using Net.Protocol;
using Thrift.Protocol;

namespace GameServer
{
    /// <summary>A seated player and, while a hand runs, that player's part in it.</summary>
    internal class Seat
    {
        public Table Table;
        public Account Account;
        public Session Session;
        public sbyte No;
        public long Stack;
        public long PendingAdd;
        public bool AutoRefill;
        public bool WaitBB;
        public bool Timeout;
        public bool Away;
        public bool New = true;
        public bool InHand;
        public bool Folded;
        public bool AllIn;
        public bool Acted;
        public bool Shoves;
        public long Bet;
        public long Total;
        public int LastAction;
        public List<sbyte> Cards = new List<sbyte>();

        public bool Live
        {
            get { return InHand && !Folded; }
        }

        /// <summary>AtTableFlags as the client reads them: 16 alone while sitting out.</summary>
        public int Flags
        {
            get
            {
                if (Timeout || Away)
                    return (int)AtTableFlags.Timeout;
                if (InHand)
                    return (int)AtTableFlags.InSession | (Folded ? (int)AtTableFlags.Fold : 0);
                return New ? (int)AtTableFlags.NewPlayer | (WaitBB ? (int)AtTableFlags.WaitBB : 0) : (int)AtTableFlags.InSession;
            }
        }
    }

    internal class Table
    {
        private class Layer
        {
            public long Amount;
            public List<Seat> Eligible;
        }

        private const int Fold = (int)MoveAction.FOLD;
        private const int Check = (int)MoveAction.CHECK;
        private const int Call = (int)MoveAction.CALL;
        private const int Raise = (int)MoveAction.RAISE;
        private readonly Server _server;
        private readonly Random _random = new Random();
        private readonly List<Seat> _hand = new List<Seat>();
        private readonly List<sbyte> _board = new List<sbyte>();
        private readonly List<sbyte> _deck = new List<sbyte>();
        private GameRound _round;
        private bool _running;
        private bool _scheduled;
        private sbyte _dealer;
        private long _bet;
        private long _raise;
        private Seat _turn;
        private int _token;
        private Action _reserve;

        public readonly int Id;
        public readonly int RoomId;
        public readonly int TemplateId;
        public readonly Rule Rule;
        public readonly int MaxPlayers;
        public readonly bool Newbie;
        public readonly int Language;
        public readonly int LevelAllowed;
        public readonly Seat[] Seats;
        public readonly List<Session> Members = new List<Session>();
        public long AverageBank;

        public Table(Server server, int id, int roomId, int templateId, Rule rule, int maxPlayers, bool newbie, int language, int levelAllowed)
        {
            _server = server;
            Id = id;
            RoomId = roomId;
            TemplateId = templateId;
            Rule = rule;
            MaxPlayers = maxPlayers;
            Newbie = newbie;
            Language = language;
            LevelAllowed = levelAllowed;
            Seats = new Seat[maxPlayers];
        }

        public int PlayerCount
        {
            get { return Seats.Count(x => x != null); }
        }

        private long MinBuyIn
        {
            get { return Rule.BigBet * Rule.Entrance; }
        }

        private long Pot
        {
            get { return _hand.Sum(x => x.Total); }
        }

        /// <summary>The smallest stack this player may sit down with: the buy-in, or the stack left here last time.</summary>
        public long BuyIn(Account a)
        {
            long last;
            a.LastStacks.TryGetValue(Id, out last);
            return Math.Max(MinBuyIn, last);
        }

        /// <summary>Newbie rooms take guests and players up to the newbie level; the others take all but guests.</summary>
        public bool Admits(Account a)
        {
            return a.Level >= LevelAllowed && (Newbie ? a.Guest || a.Level <= _server.NewbieLevel : !a.Guest);
        }

        public CreatePlayers Players()
        {
            return Server.Players(Seats.Where(x => x != null).Select(x => _server.ToPlayer(x.Account)));
        }

        public void Broadcast(TBase msg, Session except = null)
        {
            foreach (var member in Members.ToArray())
            {
                if (member != except)
                    _server.Send(member, msg);
            }
        }

        private void Move(Seat seat, int action, long dibs, Session except = null)
        {
            Broadcast(new Move { Seat = seat.No, Action = action, Dibs = dibs, Pot = Pot }, except);
        }

        private void Validated(Seat seat, MoveAction action)
        {
            _server.Send(seat.Session, new AdvancedResult
            {
                RequestCode = AdvancedRequest.USER_VALIDATE, ResultCode = SystemConstants.RESULT_OK,
                ParamList = new List<ResultParam> { new ResultParam { Type = ResultParamType.MoveAction, Value = ((int)action).ToString() } }
            });
        }

        /// <summary>A stand-in opponent at the first free seat from the middle on; one that shoves goes all-in on its first preflop move.</summary>
        public void SeatBot(Account bot, int buyIns = 2, bool shoves = false)
        {
            int no = MaxPlayers / 2;
            while (Seats[no - 1] != null)
                no = no % MaxPlayers + 1;
            var seat = new Seat { Table = this, Account = bot, No = (sbyte)no, Stack = MinBuyIn * buyIns, New = false, Shoves = shoves };
            Seats[seat.No - 1] = seat;
            bot.Seat = seat;
        }

        /// <summary>A stand-in who sits down with the first player who does.</summary>
        public void Reserve(Account bot, int buyIns, bool shoves)
        {
            _reserve = () => SeatBot(bot, buyIns, shoves);
        }

        /// <summary>A new member of the room sees the players and, mid-hand, the state of the hand.</summary>
        public void Joined(Session s)
        {
            _server.Send(s, Players());
            if (_running)
            {
                _server.Send(s, new Disposition
                {
                    Pot = Pot, Cards = new List<sbyte>(_board), Dealer = _dealer,
                    RoundBets = _hand.Where(x => Seats.Contains(x)).Select(x => new RoundBet { Seat = x.No, Mask = x.LastAction, Dibs = 0 }).ToList()
                });
            }
        }

        /// <summary>A player who reconnected gets the table back, with the hole cards and the turn if it is theirs.</summary>
        public void Restore(Seat seat, Session s)
        {
            seat.Session = s;
            seat.Away = false;
            Joined(s);
            if (_running && seat.Live)
                _server.Send(s, new Draw { Round = GameRound.Preflop, Cards = new List<sbyte>(seat.Cards) });
            if (_turn == seat)
                _server.Send(s, TurnFor(seat));
            Move(seat, (int)MoveAction.TIMEOUT, seat.Timeout ? 1 : 0, s);
            Schedule();
        }

        public void TakeSeat(Session s, sbyte wanted, long stack, bool autoRefill)
        {
            var a = s.Account;
            int code = SystemConstants.RESULT_OK;
            sbyte no = 0;
            if (a.Seat != null)
                code = SystemConstants.RESULT_ALREADY_AT_THE_TABLE;
            else if (a.Level < LevelAllowed)
                code = SystemConstants.RESULT_NOT_ENOUGH_LEVEL;
            else if (!Admits(a))
                code = SystemConstants.RESULT_TAKEASEAT_RESTRICTED_NEWBIE;
            else if (stack < BuyIn(a))
                code = SystemConstants.RESULT_NOT_ENOUGH_DIBS;
            else if (stack > Math.Max(Rule.BigBet * Rule.MaxStack, BuyIn(a)))
                code = SystemConstants.RESULT_TOO_MANY_DIBS;
            else if (Server.Wallet(a, Rule.Currency) < stack)
                code = SystemConstants.RESULT_NOT_ENOUGH_MONEY;
            else if (wanted >= 1 && wanted <= MaxPlayers)
            {
                no = wanted;
                if (Seats[no - 1] != null)
                    code = SystemConstants.RESULT_SEAT_ALREADY_TAKEN;
            }
            else
            {
                no = (sbyte)(Array.IndexOf(Seats, null) + 1);
                if (no == 0)
                    code = SystemConstants.RESULT_NOT_ENOUGH_ROOM;
            }
            if (code != SystemConstants.RESULT_OK)
            {
                _server.Result(s, SystemConstants.REQUEST_TAKE_A_SEAT, code);
                _server.Owner(s);
                return;
            }
            Server.Pay(a, Rule.Currency, stack);
            a.LastStacks.Remove(Id);
            var seat = new Seat { Table = this, Account = a, Session = s, No = no, Stack = stack, AutoRefill = autoRefill, WaitBB = s.WaitBB };
            Seats[no - 1] = seat;
            a.Seat = seat;
            if (_reserve != null && Array.IndexOf(Seats, null) >= 0)
            {
                _reserve();
                _reserve = null;
            }
            _server.Result(s, SystemConstants.REQUEST_TAKE_A_SEAT, SystemConstants.RESULT_OK);
            Broadcast(Players());
            _server.TableChanged(this);
            Schedule();
        }

        /// <summary>
        /// Stands a player up; the stack goes back to the wallet and is remembered as the last stack. A player who
        /// asked (LEAVE, leaving the room) gets the validation, the others LeaveRoom; a player the server removes
        /// (no money, gone) is announced with Move LEAVE. Chips already bet stay in the pot.
        /// </summary>
        public void StandUp(Seat seat, bool asked)
        {
            var a = seat.Account;
            var s = seat.Session;
            if (!asked)
                Move(seat, (int)MoveAction.LEAVE, 0);
            Seats[seat.No - 1] = null;
            a.Seat = null;
            Server.Earn(a, Rule.Currency, seat.Stack + seat.PendingAdd);
            if (seat.Stack > 0)
                a.LastStacks[Id] = seat.Stack;
            seat.Stack = 0;
            seat.PendingAdd = 0;
            if (asked)
            {
                Validated(seat, MoveAction.LEAVE);
                Broadcast(new LeaveRoom { UserId = a.UserId }, s);
            }
            _server.Owner(s);
            _server.TableChanged(this);
            if (_running && seat.Live)
            {
                seat.Folded = true;
                if (_turn == seat || _hand.Count(x => x.Live) < 2)
                    NextTurn(Next(_hand, seat.No));
            }
        }

        /// <summary>The connection dropped: the player sits out and keeps the seat for a while to come back to it.</summary>
        public void Away(Seat seat)
        {
            seat.Away = true;
            seat.Session = null;
            Move(seat, (int)MoveAction.TIMEOUT, 1);
            if (_turn == seat)
                Expire(seat, _token);
            _server.After(Server.ReconnectGrace, () =>
            {
                if (seat.Away && Seats[seat.No - 1] == seat)
                    StandUp(seat, false);
            });
        }

        public void OnMove(Session s, Move m)
        {
            var seat = s.Account.Seat;
            if (seat == null || seat.Table != this)
            {
                if (m.Action == (int)MoveAction.WAIT_BB)
                    s.WaitBB = m.Dibs == 1;
                return;
            }
            switch ((MoveAction)m.Action)
            {
                case MoveAction.LEAVE:
                    StandUp(seat, true);
                    break;
                case MoveAction.TIMEOUT:
                    seat.Timeout = m.Dibs == 1;
                    Validated(seat, MoveAction.TIMEOUT);
                    Move(seat, (int)MoveAction.TIMEOUT, m.Dibs == 1 ? 1 : 0, s);
                    if (seat.Timeout && _turn == seat)
                        Expire(seat, _token);
                    Schedule();
                    break;
                case MoveAction.WAIT_BB:
                    seat.WaitBB = s.WaitBB = m.Dibs == 1;
                    break;
                case MoveAction.ORDER_ADD_STACK:
                    AddStack(seat, m.Dibs);
                    break;
                case MoveAction.SHOW_MY_CARDS:
                    if (seat.Cards.Count == 2 && !(_running && seat.Live))
                        Broadcast(new ShowPlayerCards { PlayerCards = new List<PlayerCards> { new PlayerCards { Seat = seat.No, Cards = new List<sbyte>(seat.Cards) } } });
                    break;
                default:
                    if (_running && _turn == seat)
                        Act(seat, m.Action, m.Dibs);
                    break;
            }
        }

        /// <summary>Chips from the wallet, up to the table's maximum stack; during a hand they arrive when it ends.</summary>
        private void AddStack(Seat seat, long amount)
        {
            amount = Math.Min(amount, Math.Min(Rule.BigBet * Rule.MaxStack - seat.Stack - seat.PendingAdd, Server.Wallet(seat.Account, Rule.Currency)));
            if (amount > 0)
            {
                Server.Pay(seat.Account, Rule.Currency, amount);
                seat.PendingAdd += amount;
                if (!(_running && seat.InHand))
                    Refill(seat, 0);
            }
            _server.Owner(seat.Session);
        }

        private void Refill(Seat seat, long amount)
        {
            seat.Stack += seat.PendingAdd + amount;
            seat.PendingAdd = 0;
            Move(seat, (int)MoveAction.SET_STACK, seat.Stack);
            Schedule();
        }

        /// <summary>The players a hand can be dealt to; the stand-ins do not play among themselves.</summary>
        private List<Seat> Ready()
        {
            var ready = Seats.Where(x => x != null && x.Stack > 0 && !x.Timeout && !x.Away).ToList();
            return ready.Any(x => !x.Account.Bot) ? ready : new List<Seat>();
        }

        /// <summary>The first of the seats (in seat order) after seat number after, wrapping round.</summary>
        private static Seat Next(List<Seat> seats, int after)
        {
            var order = seats.OrderBy(x => x.No).ToList();
            return order.FirstOrDefault(x => x.No > after) ?? order.FirstOrDefault();
        }

        private void Schedule()
        {
            if (_running || _scheduled || Ready().Count < 2)
                return;
            _scheduled = true;
            _server.After(Server.HandPause, () =>
            {
                _scheduled = false;
                StartHand();
            });
        }

        /// <summary>Dealer, blinds, hole cards, then the first turn. A new player waiting for the big blind sits the hand out unless it is theirs.</summary>
        private void StartHand()
        {
            var ready = Ready();
            if (_running || ready.Count < 2)
                return;
            var dealer = Next(ready, _dealer);
            var bb = ready.Count == 2 ? Next(ready, dealer.No) : Next(ready, Next(ready, dealer.No).No);
            var waiting = ready.Where(x => x.New && x.WaitBB && x != bb).ToList();
            if (waiting.Count > 0 && ready.Count - waiting.Count >= 2)
            {
                ready = ready.Except(waiting).ToList();
                dealer = Next(ready, _dealer);
            }
            _running = true;
            _dealer = dealer.No;
            _hand.Clear();
            _hand.AddRange(ready);
            _board.Clear();
            _deck.Clear();
            for (sbyte c = 0; c < 52; c++)
                _deck.Insert(_random.Next(_deck.Count + 1), c);
            foreach (var seat in Seats.Where(x => x != null))
            {
                seat.InHand = ready.Contains(seat);
                seat.New &= !seat.InHand;
                seat.Folded = seat.AllIn = seat.Acted = false;
                seat.Bet = seat.Total = 0;
                seat.LastAction = 0;
                seat.Cards.Clear();
            }
            Broadcast(Players());
            Broadcast(new Dealer { Seat = _dealer });
            var small = ready.Count == 2 ? dealer : Next(ready, dealer.No);
            bb = Next(ready, small.No);
            Blind(small, Rule.SmallBet, MoveAction.SMALL_BLIND);
            Blind(bb, Rule.BigBet, MoveAction.BIG_BLIND);
            foreach (var seat in _hand)
                seat.Cards.AddRange(new[] { Deal(), Deal() });
            foreach (var member in Members.ToArray())
            {
                var own = _hand.Find(x => x.Session == member);
                _server.Send(member, new Draw { Round = GameRound.Preflop, Cards = own != null ? new List<sbyte>(own.Cards) : new List<sbyte>() });
            }
            _round = GameRound.Preflop;
            _bet = Rule.BigBet;
            _raise = Rule.BigBet;
            NextTurn(Next(_hand, bb.No));
        }

        private sbyte Deal()
        {
            var card = _deck[_deck.Count - 1];
            _deck.RemoveAt(_deck.Count - 1);
            return card;
        }

        private void Blind(Seat seat, long amount, MoveAction action)
        {
            long chips = Math.Min(amount, seat.Stack);
            seat.Stack -= chips;
            seat.Bet += chips;
            seat.Total += chips;
            seat.AllIn = seat.Stack == 0;
            Move(seat, (int)action, chips);
        }

        /// <summary>The next player from seat on who still has to act, or the end of the betting round or of the hand.</summary>
        private void NextTurn(Seat from)
        {
            _token++;
            if (_hand.Count(x => x.Live) < 2)
            {
                Finish(false);
                return;
            }
            var seat = _hand.OrderBy(x => x.No < from.No ? x.No + 100 : x.No).FirstOrDefault(x => x.Live && !x.AllIn && (!x.Acted || x.Bet < _bet));
            if (seat == null)
            {
                EndRound();
                return;
            }
            _turn = seat;
            int token = _token;
            if (seat.Account.Bot)
            {
                Broadcast(new Turn { Seat = seat.No });
                _server.After(Server.BotThinkMin + _random.NextDouble() * (Server.BotThinkMax - Server.BotThinkMin), () =>
                {
                    if (token == _token)
                        Act(seat, BotMove(seat), seat.Stack);
                });
                return;
            }
            Broadcast(new Turn { Seat = seat.No }, seat.Session);
            _server.Send(seat.Session, TurnFor(seat));
            double wait = seat.Timeout || seat.Away ? Server.BotThinkMin : Rule.MoveTime + Server.MoveSlack;
            _server.After(wait, () => Expire(seat, token));
        }

        /// <summary>
        /// The stand-in checks or calls; it folds to a bet on the river, and one that shoves raises all-in on its first
        /// preflop move.
        /// </summary>
        private int BotMove(Seat seat)
        {
            if (seat.Shoves && _round == GameRound.Preflop && !seat.Acted && (TurnFor(seat).Mask & Raise) != 0)
                return Raise;
            if (seat.Bet >= _bet)
                return Check;
            return _round == GameRound.River ? Fold : Call;
        }

        /// <summary>The move time ran out (or the player sits out): check or fold, and sit out from now on.</summary>
        private void Expire(Seat seat, int token)
        {
            if (token != _token || _turn != seat)
                return;
            if (!seat.Timeout && !seat.Away)
            {
                seat.Timeout = true;
                Move(seat, (int)MoveAction.TIMEOUT, 1);
            }
            Act(seat, seat.Bet >= _bet ? Check : Fold, 0);
        }

        /// <summary>
        /// The allowed actions: check or call (BET_CALL when the call takes the whole stack), fold, and a raise (BET_RAISE
        /// opens the betting) when someone else can still answer it. MinRaise and Call are chips to add now.
        /// </summary>
        private YourTurn TurnFor(Seat seat)
        {
            long toCall = _bet - seat.Bet;
            int mask = Fold | (toCall <= 0 ? Check : seat.Stack > toCall ? Call : (int)MoveAction.BET_CALL);
            if (seat.Stack > toCall && _hand.Any(x => x != seat && x.Live && !x.AllIn))
                mask |= _bet == 0 ? (int)MoveAction.BET_RAISE : Raise;
            return new YourTurn { Mask = mask, RoundBet = _bet, Call = Math.Min(toCall, seat.Stack), MinRaise = Math.Min(seat.Stack, toCall + _raise) };
        }

        /// <summary>Applies a move; a check facing a bet counts as a call, a raise below the minimum as the minimum raise.</summary>
        private void Act(Seat seat, int action, long dibs)
        {
            long toCall = _bet - seat.Bet;
            long chips = 0;
            int shown;
            bool raise = action == Raise || action == (int)MoveAction.BET || action == (int)MoveAction.BET_RAISE;
            if (action == Fold)
            {
                seat.Folded = true;
                shown = Fold;
            }
            else if (raise && seat.Stack > toCall && _hand.Any(x => x != seat && x.Live && !x.AllIn))
            {
                chips = Math.Max(Math.Min(seat.Stack, toCall + _raise), Math.Min(dibs, seat.Stack));
                _raise = Math.Max(_raise, seat.Bet + chips - _bet);
                shown = chips == seat.Stack ? (int)MoveAction.BET_RAISE : _bet == 0 ? (int)MoveAction.BET : Raise;
                _bet = seat.Bet + chips;
                foreach (var other in _hand)
                    other.Acted = false;
            }
            else
            {
                chips = Math.Min(toCall, seat.Stack);
                shown = chips == 0 ? Check : chips == seat.Stack ? (int)MoveAction.BET_CALL : Call;
            }
            seat.Stack -= chips;
            seat.Bet += chips;
            seat.Total += chips;
            seat.AllIn = seat.Stack == 0 && !seat.Folded;
            seat.Acted = true;
            seat.LastAction = shown;
            Move(seat, shown, chips);
            NextTurn(Next(_hand, seat.No));
        }

        /// <summary>Closes a betting round, then deals the flop, turn or river, or goes to the showdown after the river.</summary>
        private void EndRound()
        {
            _turn = null;
            Refund();
            foreach (var seat in _hand)
            {
                seat.Bet = 0;
                seat.Acted = false;
            }
            _bet = 0;
            _raise = Rule.BigBet;
            var pots = Pots();
            Broadcast(new EndTradeRound
            {
                PotRake = 0, DealerBank = Pot,
                SidePots = pots.Skip(1).Select(p => new SidePot { SidePotValue = p.Amount, Winners = new List<UserWin>(), ModuloSeat = 0 }).ToList()
            });
            if (_round == GameRound.River)
            {
                Finish(true);
                return;
            }
            _round = _round == GameRound.Preflop ? GameRound.Flop : _round == GameRound.Flop ? GameRound.Turn : GameRound.River;
            for (int n = _round == GameRound.Flop ? 3 : 1; n > 0; n--)
                _board.Add(Deal());
            Broadcast(new Draw { Round = _round, Cards = new List<sbyte>(_board) });
            int token = _token;
            bool betting = _hand.Count(x => x.Live && !x.AllIn) >= 2;
            _server.After(Server.StreetPause, () =>
            {
                if (token != _token)
                    return;
                if (betting)
                    NextTurn(Next(_hand, _dealer));
                else
                    EndRound();
            });
        }

        /// <summary>The part of the highest bet that nobody matched goes back to its stack.</summary>
        private void Refund()
        {
            var top = _hand.OrderByDescending(x => x.Bet).FirstOrDefault();
            long matched = _hand.Where(x => x != top).Select(x => x.Bet).DefaultIfEmpty(0).Max();
            if (top == null || top.Bet <= matched)
                return;
            long back = top.Bet - matched;
            top.Bet -= back;
            top.Total -= back;
            top.Stack += back;
            top.AllIn = false;
            Move(top, (int)MoveAction.SET_STACK, top.Stack);
        }

        /// <summary>The main pot and the side pots: one layer per all-in level, each won by the best hand that paid into it.</summary>
        private List<Layer> Pots()
        {
            var pots = new List<Layer>();
            long prev = 0;
            foreach (long level in _hand.Where(x => x.Live).Select(x => x.Total).Distinct().OrderBy(x => x))
            {
                long amount = _hand.Sum(x => Math.Min(x.Total, level) - Math.Min(x.Total, prev));
                var eligible = _hand.Where(x => x.Live && x.Total >= level).ToList();
                if (pots.Count > 0 && pots[pots.Count - 1].Eligible.SequenceEqual(eligible))
                    pots[pots.Count - 1].Amount += amount;
                else if (amount > 0 || pots.Count == 0)
                    pots.Add(new Layer { Amount = amount, Eligible = eligible });
                prev = level;
            }
            if (pots.Count > 0)
                pots[pots.Count - 1].Amount += _hand.Sum(x => Math.Max(0, x.Total - prev));
            return pots;
        }

        /// <summary>The game's own ranking of the seven cards first, then a comparison of the best five cards for the kickers.</summary>
        private long Strength(Seat seat)
        {
            var cards = seat.Cards.Concat(_board).Select(c => new Card(c & 0x3F)).ToList();
            long best = 0;
            for (int a = 0; a < cards.Count; a++)
                for (int b = a + 1; b < cards.Count; b++)
                    best = Math.Max(best, Five(cards.Where((c, i) => i != a && i != b).ToList()));
            return ((long)RankingUtil.Ranking(cards) << 32) | best;
        }

        /// <summary>Five cards (or fewer) as category, then the ranks by group size and height, four bits each.</summary>
        private static long Five(List<Card> cards)
        {
            var ranks = cards.Select(c => c.IntRank).OrderByDescending(r => r).ToList();
            var groups = ranks.GroupBy(r => r).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
            bool flush = cards.Count == 5 && cards.All(c => c.Suit == cards[0].Suit);
            bool wheel = ranks.SequenceEqual(new[] { 12, 3, 2, 1, 0 });
            bool straight = cards.Count == 5 && groups.Count == 5 && (ranks[0] - ranks[4] == 4 || wheel);
            int category = straight && flush ? 8 : groups[0].Count() == 4 ? 7 : groups[0].Count() == 3 && groups.Count > 1 && groups[1].Count() == 2 ? 6
                : flush ? 5 : straight ? 4 : groups[0].Count() == 3 ? 3 : groups[0].Count() == 2 && groups.Count > 1 && groups[1].Count() == 2 ? 2
                : groups[0].Count() == 2 ? 1 : 0;
            long value = category;
            foreach (int r in straight ? new List<int> { wheel ? 3 : ranks[0] } : groups.SelectMany(g => g).ToList())
                value = (value << 4) | (uint)r;
            return value << (4 * (5 - (straight ? 1 : cards.Count)));
        }

        /// <summary>Pays the pots, sends Winners (with the cards at a showdown), then settles stacks and schedules the next hand.</summary>
        private void Finish(bool showdown)
        {
            _token++;
            _turn = null;
            var live = _hand.Where(x => x.Live).ToList();
            var strength = live.ToDictionary(x => x, x => showdown ? Strength(x) : 0);
            var wins = _hand.ToDictionary(x => x, x => 0L);
            var winners = new Winners { SidePots = new List<SidePot>(), PlayersCards = new List<PlayerCards>(), WinMessage = string.Empty };
            var order = _hand.OrderBy(x => x.No <= _dealer ? x.No + 100 : x.No).ToList();
            var pots = Pots();
            foreach (var pot in pots)
            {
                long top = pot.Eligible.Max(x => strength[x]);
                var best = order.Where(x => pot.Eligible.Contains(x) && strength[x] == top).ToList();
                long share = pot.Amount / best.Count;
                foreach (var seat in best)
                    wins[seat] += share;
                wins[best[0]] += pot.Amount - share * best.Count;
                var list = best.Select(x => new UserWin { UserId = x.Account.UserId, Win = share, Seat = x.No }).ToList();
                if (pot == pots[0])
                {
                    winners.GeneralBank = pot.Amount;
                    winners.GeneralBankWinners = list;
                    winners.ModuloSeat = best[0].No;
                }
                else
                    winners.SidePots.Add(new SidePot { SidePotValue = pot.Amount, Winners = list, ModuloSeat = best[0].No });
            }
            if (showdown)
                winners.PlayersCards = live.Where(x => Seats.Contains(x)).Select(x => new PlayerCards { Seat = x.No, Cards = new List<sbyte>(x.Cards) }).ToList();
            foreach (var seat in _hand)
                seat.Stack += wins[seat];
            Broadcast(winners);
            foreach (var seat in order.Where(x => wins[x] > 0))
                Broadcast(DealerSays(seat, wins[seat], showdown));
            AverageBank = (AverageBank * 4 + Pot) / 5;
            _running = false;
            foreach (var seat in _hand.Where(x => Seats.Contains(x)))
                _server.HandPlayed(seat, Rule.Currency, wins[seat], showdown && seat.Live ? (RankingEnum)(strength[seat] >> 32) : (RankingEnum?)null);
            foreach (var seat in Seats.Where(x => x != null).ToList())
            {
                seat.InHand = false;
                if (seat.PendingAdd > 0)
                    Refill(seat, 0);
                if (seat.Stack > 0)
                    continue;
                if (seat.Account.Bot)
                    Refill(seat, MinBuyIn * 2);
                else if (seat.AutoRefill && Server.Pay(seat.Account, Rule.Currency, BuyIn(seat.Account)))
                {
                    Refill(seat, BuyIn(seat.Account));
                    _server.Owner(seat.Session);
                }
                else
                    StandUp(seat, false);
            }
            Schedule();
        }

        /// <summary>The dealer's log line for a win, as the key and parameters MessageUtil formats.</summary>
        private ChatMessage DealerSays(Seat seat, long win, bool showdown)
        {
            var parameters = new List<Dictionary<string, string>>
            {
                new Dictionary<string, string> { { "type", "text" }, { "value", seat.Account.Name } },
                new Dictionary<string, string> { { "type", Rule.Currency == GameCurrency.Gold ? "gold" : "text" }, { "value", win.ToString() } }
            };
            if (showdown)
                parameters.Add(new Dictionary<string, string> { { "type", "key" }, { "value", "FriendPanel." + (RankingEnum)(Strength(seat) >> 32) } });
            var text = new Dictionary<string, object> { { "key", showdown ? "Game.Log.Winner" : "Game.Log.Wins" }, { "parameters", parameters } };
            return new ChatMessage { Text = LitJson.JsonMapper.ToJson(text), Type = ChatType.CROUPIER, Group = ChatGroup.RESULTS };
        }
    }
}
