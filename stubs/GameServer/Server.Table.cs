/*
 * Stand-in for the game's server: a Qiu Qiu table. With two or more players seated it collects the blind, deals four
 * dominoes each from the shuffled 28 (three shown, then the fourth), takes the bids in turn (a player who lets the bid
 * time run out checks, or folds when there is a bid to call), lets the players arrange their cards, then reveals the
 * hands, ranks them as the client does (a special combo first, else the two pair values, (a + b) % 10, left first),
 * pays the pot (a side pot for an all-in) and updates the players' wins and losses. Each change is pushed to the room
 * as QQ_UPDATE; a player sees only his own cards until the reveal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>The client's GameState, PlayerState, QqCombo and QqCommand values.</summary>
    public enum GState : byte { Start, Idle, CollectBlind, Deal, Bid, Confirm, Reveal }
    public enum PState : byte { Start, Spectator, Idle, Ready, Deal, Wait, Bid, Raise, Call, Fold, AllIn, Confirm, Win, Lose }
    public enum Combo : byte { None, SatuBalak, DuaBalak, TigaBalak, QiuQiu, MurniBesar, MurniKecil, EmpatBalak, EnamDewa }
    public enum Cmd : byte { Call = 10, Raise, Fold, Shuffle = 14 }

    public class Seat
    {
        public Account User;
        public Session Session;                 // null once the player has left the room
        public long Chip, Bid, Prize;           // Bid: all the player put in this hand
        public PState State;
        public int[][] Cards;                   // four dominoes {top, bottom}, in the order dealt
        public int Arrange;                     // index into Server.Arrangements
        public Combo Combo;
        public bool InHand, Acted, Quit, Leave;
    }

    public class QqTable : Room
    {
        public const int MaxPlayer = 7, FirstCards = 3;
        public int MinChip, MaxChip, Blind;
        public bool AllIn;
        public readonly Seat[] Seats = new Seat[MaxPlayer];
        public GState State = GState.Idle;
        public int Turn, Dealer, OpenCards;
        public long Bid, Pot;
        public DateTime Next;

        public QqTable() { Game = true; }

        public int Seated { get { return Seats.Count(x => x != null); } }
    }

    public partial class Server
    {
        static readonly TimeSpan Pause = TimeSpan.FromSeconds(1.5), ShowTime = TimeSpan.FromSeconds(3);
        internal static Random Rng = new Random();  // the decks' shuffle; Program seeds it when asked

        /// <summary>The orders of the four cards a player can shuffle through: the first two make the left pair.</summary>
        static readonly int[][] Arrangements = { new[] { 0, 1, 2, 3 }, new[] { 2, 3, 0, 1 }, new[] { 0, 2, 1, 3 }, new[] { 1, 3, 0, 2 }, new[] { 0, 3, 1, 2 }, new[] { 1, 2, 0, 3 } };

        static bool Live(Seat x) { return x.InHand && x.State != PState.Fold; }

        static int[][] Hand(Seat x) { return Arrangements[x.Arrange].Select(i => x.Cards[i]).ToArray(); }

        static int Pair(int[] a, int[] b) { return (a[0] + a[1] + b[0] + b[1]) % 10; }

        static Combo ComboOf(Seat x)
        {
            var h = Hand(x);
            var pips = h.Sum(c => c[0] + c[1]);
            return h.All(c => c[0] == 6 || c[1] == 6) ? Combo.EnamDewa
                : h.All(c => c[0] == c[1]) ? Combo.EmpatBalak
                : pips <= 9 ? Combo.MurniKecil
                : pips >= 39 ? Combo.MurniBesar
                : Pair(h[0], h[1]) == 9 && Pair(h[2], h[3]) == 9 ? Combo.QiuQiu
                : Combo.None;
        }

        /// <summary>As QqPlayer.CompareTo: any combo beats none, equal combos tie, else the left pair then the right.</summary>
        static int Rank(Seat x)
        {
            var h = Hand(x);
            var combo = ComboOf(x);
            return combo != Combo.None ? 1000 + (int)combo : Pair(h[0], h[1]) * 10 + Pair(h[2], h[3]);
        }

        void Tick(QqTable t)
        {
            if (DateTime.Now < t.Next)
                return;
            switch (t.State)
            {
                case GState.Idle:
                    if (t.Seats.Count(x => x != null && x.Chip >= t.Blind) < 2)
                        return;
                    StartHand(t);
                    break;
                case GState.CollectBlind:
                    Deal(t, QqTable.FirstCards);
                    break;
                case GState.Deal:
                    t.State = GState.Bid;
                    foreach (var x in t.Seats.Where(x => x != null && Live(x)))
                    {
                        x.Acted = false;
                        if (x.Chip > 0)
                            x.State = PState.Wait;
                    }
                    t.Turn = t.Dealer;
                    Advance(t);
                    break;
                case GState.Bid:
                    var seat = t.Seats[t.Turn];
                    Act(t, seat, seat.Bid < t.Bid ? Cmd.Fold : Cmd.Call, 0);
                    return;
                case GState.Confirm:
                    Reveal(t);
                    break;
                case GState.Reveal:
                    EndHand(t);
                    break;
            }
            Push(t);
        }

        void StartHand(QqTable t)
        {
            var deck = new List<int[]>();
            for (var a = 0; a <= 6; a++)
                for (var b = a; b <= 6; b++)
                    deck.Add(new[] { a, b });
            deck = deck.OrderBy(c => Rng.Next()).ToList();
            t.Pot = 0;
            t.Bid = t.Blind;
            foreach (var x in t.Seats.Where(x => x != null))
            {
                x.InHand = x.Chip >= t.Blind;
                x.Prize = x.Bid = 0;
                x.Arrange = 0;
                x.Combo = Combo.None;
                x.State = x.InHand ? PState.Wait : PState.Idle;
                if (!x.InHand)
                    continue;
                x.Cards = deck.Take(4).ToArray();
                deck.RemoveRange(0, 4);
                x.Chip -= t.Blind;
                x.Bid = t.Blind;
                t.Pot += t.Blind;
            }
            do t.Dealer = (t.Dealer + 1) % QqTable.MaxPlayer;
            while (t.Seats[t.Dealer] == null || !t.Seats[t.Dealer].InHand);
            t.State = GState.CollectBlind;
            t.Next = DateTime.Now + Pause;
        }

        /// <summary>Shows n cards; with the fourth each hand starts in its best order.</summary>
        void Deal(QqTable t, int n)
        {
            t.OpenCards = n;
            t.State = GState.Deal;
            t.Next = DateTime.Now + Pause;
            if (n == 4)
                foreach (var x in t.Seats.Where(x => x != null && Live(x)))
                {
                    int best = 0, rank = -1;
                    for (x.Arrange = 0; x.Arrange < Arrangements.Length; x.Arrange++)
                        if (Rank(x) > rank)
                        {
                            rank = Rank(x);
                            best = x.Arrange;
                        }
                    x.Arrange = best;
                }
        }

        /// <summary>Gives the turn to the next player who must still bid, or ends the round.</summary>
        void Advance(QqTable t)
        {
            var live = t.Seats.Where(x => x != null && Live(x)).ToList();
            var canBid = live.Count(x => x.Chip > 0);
            for (var i = 1; live.Count > 1 && i <= QqTable.MaxPlayer; i++)
            {
                var x = t.Seats[(t.Turn + i) % QqTable.MaxPlayer];
                if (x == null || !Live(x) || x.Chip == 0 || x.Bid == t.Bid && (x.Acted || canBid < 2))
                    continue;
                t.Turn = (t.Turn + i) % QqTable.MaxPlayer;
                x.State = PState.Bid;
                t.Next = DateTime.Now + (x.Session == null ? TimeSpan.Zero : TimeSpan.FromSeconds(BidTime));
                return;
            }
            if (live.Count < 2)
                Reveal(t);
            else if (t.OpenCards < 4)
                Deal(t, t.OpenCards + 1);
            else
            {
                t.State = GState.Confirm;
                t.Next = DateTime.Now + TimeSpan.FromSeconds(BidTime);
                foreach (var x in live)
                    x.State = PState.Confirm;
            }
        }

        /// <summary>Call (check), raise to the whole bid value or fold for the player whose turn it is.</summary>
        Err? Act(QqTable t, Seat x, Cmd cmd, long value)
        {
            if (cmd == Cmd.Raise && (value < t.Bid + t.Blind || value - x.Bid > x.Chip))
                return Err.NotEnoughChips;
            if (cmd == Cmd.Fold)
                x.State = PState.Fold;
            else
            {
                value = cmd == Cmd.Call ? Math.Min(t.Bid, x.Bid + x.Chip) : value;
                x.Chip -= value - x.Bid;
                t.Pot += value - x.Bid;
                x.Bid = value;
                x.State = x.Chip == 0 ? PState.AllIn : value > t.Bid ? PState.Raise : PState.Call;
                if (value > t.Bid)
                {
                    t.Bid = value;
                    foreach (var y in t.Seats.Where(y => y != null))
                        y.Acted = false;
                }
            }
            x.Acted = true;
            Advance(t);
            Push(t);
            return null;
        }

        /// <summary>Shows the hands still in and pays each layer of the pot to the best hands that put in all of it.</summary>
        void Reveal(QqTable t)
        {
            t.State = GState.Reveal;
            t.OpenCards = 4;
            t.Next = DateTime.Now + ShowTime;
            var hand = t.Seats.Where(x => x != null && x.InHand).ToList();
            var live = hand.Where(Live).ToList();
            var levels = live.Select(x => x.Bid).Distinct().OrderBy(b => b).ToList();
            long prev = 0;
            for (var i = 0; i < levels.Count; i++)
            {
                var top = i == levels.Count - 1 ? long.MaxValue : levels[i];
                var layer = hand.Sum(x => Math.Min(x.Bid, top) - Math.Min(x.Bid, prev));
                var eligible = live.Where(x => x.Bid >= levels[i]).ToList();
                var best = eligible.Max(Rank);
                var winners = eligible.Where(x => Rank(x) == best).ToList();
                foreach (var w in winners)
                    w.Prize += layer / winners.Count;
                winners[0].Prize += layer % winners.Count;
                prev = levels[i];
            }
            foreach (var x in hand)
            {
                x.Chip += x.Prize;
                if (Live(x))
                {
                    x.Combo = ComboOf(x);
                    x.State = x.Prize > 0 ? PState.Win : PState.Lose;
                }
                if (x.Prize > 0)
                {
                    x.User.Win++;
                    x.User.MaxChip = Math.Max(x.User.MaxChip, x.Prize);
                }
                else
                    x.User.Lose++;
                Changed(x.User);
                if (x.Prize > 0 && x.Combo >= Combo.QiuQiu)
                    foreach (var s in _sessions.Where(s => s.User != null))
                        s.Reply("WINBCAST", Obj("combo", (byte)x.Combo, "chip", x.Prize, "name", x.User.Name));
            }
        }

        /// <summary>Frees the seats of those who quit or cannot pay the blind, and readies the others for the next hand.</summary>
        void EndHand(QqTable t)
        {
            foreach (var x in t.Seats.Where(x => x != null))
            {
                x.InHand = false;
                x.Bid = x.Prize = 0;
                x.Combo = Combo.None;
                x.Cards = null;
                x.State = PState.Ready;
                if (x.Quit || x.Chip < t.Blind)
                    StandUp(t, x);
            }
            t.Pot = t.Bid = 0;
            t.OpenCards = 0;
            t.State = GState.Idle;
            t.Next = DateTime.Now + Pause;
        }

        /// <summary>Frees the seat, the chips back to the account; a player who asked to leave leaves the room now.</summary>
        void StandUp(QqTable t, Seat x)
        {
            t.Seats[Array.IndexOf(t.Seats, x)] = null;
            x.User.Chip += x.Chip;
            Changed(x.User);
            if (x.Leave && x.Session != null)
            {
                x.Session.Room = null;
                x.Session.Reply("QUITROOM", Obj());
            }
        }

        void Push(QqTable t)
        {
            foreach (var s in _sessions.Where(s => s.Room == t))
                s.Reply("QQ_UPDATE", Snapshot(t, s));
        }

        /// <summary>The table as one viewer sees it: his own cards as far as dealt, the others' only at the reveal.</summary>
        SFSObject Snapshot(QqTable t, Session viewer)
        {
            return Obj("player", (byte)t.Turn, "bid", t.Bid, "pot", t.Pot, "state", (byte)t.State, "openCards", (byte)t.OpenCards,
                "players", Arr(t.Seats.Select(x =>
                {
                    if (x == null)
                        return null;
                    var o = Obj("userData", UserObj(x.User), "bid", x.Bid, "chip", x.Chip, "state", (byte)x.State, "combo", (byte)x.Combo,
                        "prize", x.Prize, "quit", x.Quit,
                        "canRaise", t.State == GState.Bid && t.Seats[t.Turn] == x && x.Bid + x.Chip >= t.Bid + t.Blind);
                    var shown = !x.InHand ? 0 : t.State == GState.Reveal && Live(x) ? 4 : x.User == viewer.User ? t.OpenCards : 0;
                    if (shown > 0)
                        o.PutSFSArray("cards", Arr((shown == 4 ? Hand(x) : x.Cards.Take(shown)).Select(c => Obj("top", (byte)c[0], "bot", (byte)c[1]))));
                    return (ISFSObject)o;
                })));
        }
    }
}
