/*
 * Stand-in for the game's server: the Qiu Qiu rooms and what a user does in them (room list, enter or auto-match,
 * quit, sit with a buy-in, the table's commands, chat). A room join reaches the client as the SFS ROOM_JOIN
 * event, its room carrying the room's settings as the room variable "data" (the ROOMLIST entry). The hand itself is
 * played in Server.Table.cs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Seconds for a turn, and for arranging the cards before the reveal (the program's fourth argument).</summary>
        public int BidTime = 10;

        Timer _ticker;

        IEnumerable<QqTable> Tables { get { return _rooms.OfType<QqTable>(); } }

        void AddRoomHandlers()
        {
            _rooms.AddRange(new[]
            {
                Table(2, "Pemula 1", 1000, 50000, 100), Table(3, "Pemula 2", 1000, 50000, 100),
                Table(4, "Menengah", 10000, 500000, 1000), Table(5, "All-In", 5000, 200000, 500, true),
                Table(6, "Juragan", 100000, 5000000, 10000), Table(7, "VIP", 5000000, 500000000, 500000)
            });
            _handlers["ROOMLIST"] = (s, p) => s.Reply("ROOMLIST", Obj("roomList", Arr(Tables.Select(RoomData))));
            _handlers["ENTERROOM"] = (s, p) => EnterRoom(s, Tables.FirstOrDefault(t => t.Id == p.GetInt("id")));
            _handlers["QQ_AUTOMATCH"] = AutoMatch;
            _handlers["QUITROOM"] = QuitRoom;
            _handlers["QQ_UPDATE"] = (s, p) => { if (s.Room is QqTable) s.Reply("QQ_UPDATE", Snapshot((QqTable)s.Room, s)); };
            _handlers["SIT"] = Sit;
            _handlers["QQ_COMMAND"] = Command;
            _handlers["MESSAGE"] = (s, p) =>
            {
                foreach (var x in s.Room == null ? new List<Session> { s } : _sessions.Where(x => x.Room == s.Room).ToList())
                    x.Reply("MESSAGE", Obj("sender", s.User.Name, "message", p.GetUtfString("message") ?? ""));
            };
            _ticker = new Timer(_ =>
            {
                lock (this)
                    foreach (var t in Tables)
                        try { Tick(t); }
                        catch (Exception e) { Console.WriteLine("Error at table " + t.Name + ": " + e); }
            }, null, 100, 100);
        }

        static QqTable Table(int id, string name, int minChip, int maxChip, int blind, bool allIn = false)
        {
            return new QqTable { Id = id, Name = name, Group = minChip >= 5000000 ? "QQ VIP" : "QQ", MinChip = minChip, MaxChip = maxChip, Blind = blind, AllIn = allIn };
        }

        /// <summary>A ROOMLIST entry, also the room variable "data" of the joined room.</summary>
        SFSObject RoomData(QqTable t)
        {
            return Obj("id", t.Id, "name", t.Name, "group", t.Group, "maxPlayer", (byte)QqTable.MaxPlayer, "minChip", t.MinChip,
                "maxChip", t.MaxChip, "blind", t.Blind, "allIn", t.AllIn, "playerCount", (byte)t.Seated, "bidTime", BidTime);
        }

        /// <summary>Joins the table, or answers ENTERROOM {errorCode}: not VIP, chips short, all seats taken.</summary>
        void EnterRoom(Session s, QqTable t)
        {
            var err = t == null ? Err.FailedToJoinRoom
                : t.Group == "QQ VIP" && s.User.VipTime <= 0 ? Err.NotVIP
                : s.User.Chip < t.MinChip ? Err.NotEnoughChips
                : t.Seated == QqTable.MaxPlayer ? Err.FailedToJoinRoom
                : (Err?)null;
            if (err != null)
                s.Reply("ENTERROOM", Error(err.Value));
            else
                Join(s, t);
        }

        /// <summary>The table with the most players seated that the user may enter.</summary>
        void AutoMatch(Session s, ISFSObject p)
        {
            var table = Tables.Where(t => (t.Group != "QQ VIP" || s.User.VipTime > 0) && t.MinChip <= s.User.Chip && t.Seated < QqTable.MaxPlayer)
                .OrderByDescending(t => t.Seated).FirstOrDefault();
            if (table == null)
                s.Reply("ENTERROOM", Error(Err.NoRoomAvailable));
            else
                EnterRoom(s, table);
        }

        /// <summary>A player in a hand leaves when it ends (quit ticked, QUITROOM answered then); others at once.</summary>
        void QuitRoom(Session s, ISFSObject p)
        {
            var seat = SeatOf(s);
            if (seat != null && seat.InHand)
            {
                seat.Quit = seat.Leave = true;
                Push((QqTable)s.Room);
                return;
            }
            Leave(s);
            s.Reply("QUITROOM", Obj());
        }

        /// <summary>Leaves the room: a seat out of the hand is freed, one in it plays on without its player.</summary>
        void Leave(Session s)
        {
            var t = s.Room as QqTable;
            var seat = SeatOf(s);
            s.Room = null;
            if (seat == null)
                return;
            seat.Session = null;
            seat.Quit = true;
            if (t.State == GState.Bid && t.Seats[t.Turn] == seat)
                t.Next = DateTime.Now;
            if (!seat.InHand)
                StandUp(t, seat);
            Push(t);
        }

        void Sit(Session s, ISFSObject p)
        {
            var t = s.Room as QqTable;
            var chair = p.GetByte("seatID");
            var chip = t == null ? 0 : Math.Min(p.GetLong("chip"), t.MaxChip);
            var err = t == null ? Err.Forbidden
                : chair >= QqTable.MaxPlayer || t.Seats[chair] != null || t.Seats.Any(x => x != null && x.User == s.User) ? Err.ChairNotAvailable
                : chip < t.MinChip || chip > s.User.Chip ? Err.NotEnoughChips
                : (Err?)null;
            if (err != null)
            {
                s.Reply("SIT", Error(err.Value));
                return;
            }
            s.User.Chip -= chip;
            t.Seats[chair] = new Seat { User = s.User, Session = s, Chip = chip, State = t.State == GState.Idle ? PState.Ready : PState.Idle };
            if (t.State == GState.Idle)
                t.Next = DateTime.Now + Pause;
            Changed(s.User);
            Push(t);
        }

        void Command(Session s, ISFSObject p)
        {
            var t = s.Room as QqTable;
            var seat = SeatOf(s);
            var cmd = (Cmd)p.GetByte("command");
            Err? err = null;
            if (seat == null || !seat.InHand || seat.State == PState.Fold)
                err = Err.Forbidden;
            else if (t.State == GState.Confirm && cmd == Cmd.Shuffle)
            {
                seat.Arrange = (seat.Arrange + 1) % Arrangements.Length;
                Push(t);
            }
            else if (t.State == GState.Bid && t.Seats[t.Turn] == seat && cmd >= Cmd.Call && cmd <= Cmd.Fold)
                err = Act(t, seat, cmd, p.GetLong("chip"));
            else
                err = Err.Forbidden;
            if (err != null)
                s.Reply("QQ_COMMAND", Error(err.Value));
        }

        Seat SeatOf(Session s)
        {
            var t = s.Room as QqTable;
            return t == null ? null : t.Seats.FirstOrDefault(x => x != null && x.Session == s);
        }
    }
}
