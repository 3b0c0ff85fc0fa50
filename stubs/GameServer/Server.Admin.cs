/*
 * Stand-in for the game's server: the store purchase (IAP) and the admin room. An admin (Account.Admin in the users
 * file, or a name on the command line) invites a free online player (ADM.Invite {userID}); the player gets
 * ADM.Invite {admin, room} and answers within the popup's time with ADM.Join {room}, which joins both to the admin's
 * room (a ROOM_JOIN whose room has the group "Admin"); an admin's own ADM.Join takes him to his room. ADM.Update
 * {admin, player, invite} tells the two seats; chat there is MESSAGE as in any room, leaving is QUITROOM. Either side
 * offers chips (TRF_REQ {value}) that the other accepts or refuses (TRF_CON {accept}); both get TRF_CON {accept,
 * admin: the chips come from the admin} and, when they moved, UPDATEUSERDATA and ADM.Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public class AdminRoom : Room
    {
        public Account Admin;
        public Session AdminSeat, PlayerSeat;   // null when empty
        public int Invited;                     // the invited user's id until Until, else 0
        public DateTime Until;
        public Session From;                    // the side offering Value chips until the other answers
        public long Value;

        public AdminRoom() { Group = "Admin"; Game = true; }
    }

    public partial class Server
    {
        /// <summary>Admins named on the command line, beside those flagged in the users file.</summary>
        public readonly HashSet<string> AdminNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The store's chip packs by product id: the chips StoreCoinItem shows, nominal plus bonus.</summary>
        static readonly Dictionary<string, long> ChipPacks = new Dictionary<string, long>
        {
            ["chip_1m"] = 1000000, ["chip_5m"] = 5500000, ["chip_10m"] = 12000000, ["chip_50m"] = 65000000
        };

        /// <summary>The invitation popup's 10 seconds, and a little for the answer to arrive.</summary>
        static readonly TimeSpan InviteTime = TimeSpan.FromSeconds(11);

        readonly List<AdminRoom> _adminRooms = new List<AdminRoom>();
        Timer _adminTicker;

        void AddAdminHandlers()
        {
            _handlers["IAP"] = Purchase;
            _handlers["ADM.Invite"] = Invite;
            _handlers["ADM.Join"] = JoinAdmin;
            _handlers["ADM.Update"] = (s, p) => { var r = Current(s); if (r != null) s.Reply("ADM.Update", Seats(r)); };
            _handlers["TRF_REQ"] = TransferRequest;
            _handlers["TRF_CON"] = TransferConfirm;
            _adminTicker = new Timer(_ => { lock (this) _adminRooms.ForEach(Check); }, null, 200, 200);
        }

        /// <summary>Credits the product's chips once per transaction; the client reads no IAP reply, only UPDATEUSERDATA.</summary>
        void Purchase(Session s, ISFSObject p)
        {
            long chips;
            var tx = p.GetUtfString("transactionID");
            if (string.IsNullOrEmpty(tx) || !ChipPacks.TryGetValue(p.GetUtfString("productID") ?? "", out chips) || _accounts.All.Any(a => a.Receipts.Contains(tx)))
            {
                Console.WriteLine("IAP refused: " + p.GetUtfString("productID") + " " + tx);
                return;
            }
            s.User.Receipts.Add(tx);
            s.User.Chip += chips;
            Changed(s.User);
        }

        bool IsAdmin(Account a) { return a.Admin || AdminNames.Contains(a.Username); }

        AdminRoom RoomOf(Account admin)
        {
            var r = _adminRooms.FirstOrDefault(x => x.Admin == admin);
            if (r == null)
                _adminRooms.Add(r = new AdminRoom { Id = 1000 + admin.Id, Name = "Admin " + admin.Username, Admin = admin });
            Check(r);
            return r;
        }

        /// <summary>The admin room the user is in, its seats brought up to date.</summary>
        AdminRoom Current(Session s)
        {
            var r = s.Room as AdminRoom;
            if (r != null)
                Check(r);
            return r;
        }

        /// <summary>An admin invites a logged-in player who is at no table; the admin is answered ADM.Update {invite}.</summary>
        void Invite(Session s, ISFSObject p)
        {
            if (!IsAdmin(s.User))
                return;
            var r = RoomOf(s.User);
            var id = p.GetInt("userID");
            var target = _sessions.FirstOrDefault(x => x.User != null && x.User.Id == id && x.User != s.User && (x.Room == null || !x.Room.Game));
            if (target != null && r.PlayerSeat == null)
            {
                r.Invited = id;
                r.Until = DateTime.Now + InviteTime;
                target.Reply("ADM.Invite", Obj("admin", s.User.Name, "room", r.Name));
            }
            s.Reply("ADM.Update", Seats(r));
        }

        /// <summary>The invited player's answer joins him and the admin to the room; an admin's own joins him to his room.</summary>
        void JoinAdmin(Session s, ISFSObject p)
        {
            var r = _adminRooms.FirstOrDefault(x => x.Name == p.GetUtfString("room") && x.Invited == s.User.Id && x.Until > DateTime.Now);
            if (r != null)
            {
                Check(r);
                r.Invited = 0;
                r.PlayerSeat = s;
                Join(s, r);
                var admin = _sessions.FirstOrDefault(x => x.User == r.Admin);
                if (r.AdminSeat == null && admin != null)
                    Join(r.AdminSeat = admin, r);
            }
            else if (IsAdmin(s.User))
            {
                r = RoomOf(s.User);
                Join(r.AdminSeat = s, r);
            }
            else
            {
                s.Event(Sfs2X.Core.SFSEvent.ROOM_JOIN_ERROR, Obj("errorMessage", "No invitation", "errorCode", (short)Err.FailedToJoinRoom));
                return;
            }
            Tell(r, "ADM.Update", Seats(r));
        }

        /// <summary>Empties the seats of those who left the room (QUITROOM, another room, log-out), lets an unanswered
        /// invitation lapse, and tells the one left; an offer of chips then lapses too.</summary>
        void Check(AdminRoom r)
        {
            var changed = false;
            if (r.AdminSeat != null && r.AdminSeat.Room != r) { r.AdminSeat = null; changed = true; }
            if (r.PlayerSeat != null && r.PlayerSeat.Room != r) { r.PlayerSeat = null; changed = true; }
            if (r.Invited != 0 && r.Until < DateTime.Now) { r.Invited = 0; changed = true; }
            if (!changed)
                return;
            if (r.From != null && (r.AdminSeat == null || r.PlayerSeat == null))
            {
                r.From = null;
                Tell(r, "TRF_CON", Obj("accept", false, "admin", false));
            }
            Tell(r, "ADM.Update", Seats(r));
        }

        SFSObject Seats(AdminRoom r)
        {
            var o = Obj("invite", r.Invited != 0);
            if (r.AdminSeat != null)
                o.PutSFSObject("admin", UserObj(r.AdminSeat.User));
            if (r.PlayerSeat != null)
                o.PutSFSObject("player", UserObj(r.PlayerSeat.User));
            return o;
        }

        static void Tell(AdminRoom r, string cmd, SFSObject o)
        {
            foreach (var x in new[] { r.AdminSeat, r.PlayerSeat })
                if (x != null)
                    x.Reply(cmd, o);
        }

        /// <summary>One side offers chips it holds to the other, who is asked TRF_REQ {value}; a bad offer is refused at once.</summary>
        void TransferRequest(Session s, ISFSObject p)
        {
            var r = Current(s);
            if (r == null)
                return;
            var value = p.GetLong("value");
            var other = s == r.AdminSeat ? r.PlayerSeat : r.AdminSeat;
            if (other == null || r.From != null || value <= 0 || value > s.User.Chip)
            {
                s.Reply("TRF_CON", Obj("accept", false, "admin", s == r.AdminSeat));
                return;
            }
            r.From = s;
            r.Value = value;
            other.Reply("TRF_REQ", Obj("value", value));
        }

        /// <summary>The side asked accepts, and the chips move if the sender still has them; any other answer refuses.</summary>
        void TransferConfirm(Session s, ISFSObject p)
        {
            var r = Current(s);
            if (r == null)
                return;
            var from = r.From;
            var accept = p.GetBool("accept") && from != null && from != s && r.Value <= from.User.Chip;
            r.From = null;
            if (accept)
            {
                from.User.Chip -= r.Value;
                s.User.Chip += r.Value;
            }
            Tell(r, "TRF_CON", Obj("accept", accept, "admin", from != null && from == r.AdminSeat));
            if (!accept)
                return;
            Changed(from.User);
            Changed(s.User);
            Tell(r, "ADM.Update", Seats(r));
        }
    }
}
