/*
 * Stand-in for the game's server: the home screen's commands (friends, online players, leaderboard, inbox, bank).
 */
using System.Linq;
using System.Text.RegularExpressions;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public partial class Server
    {
        void AddHomeHandlers()
        {
            _handlers["CHECKFRIEND"] = (s, p) => s.Reply("CHECKFRIEND", Obj("isFriend", s.User.Friends.Contains(p.GetInt("friendID"))));
            _handlers["ADDFRIEND"] = AddFriend;
            _handlers["FRIENDLIST"] = (s, p) => s.Reply("FRIENDLIST", Obj("friendList", Arr(s.User.Friends.Select(id => UserObj(_accounts.Find(id))))));
            _handlers["ONLINEPLAYER"] = OnlinePlayer;
            _handlers["FRIENDROOM"] = FriendRoom;
            _handlers["LEADERBOARD"] = (s, p) => s.Reply("LEADERBOARD", Obj("leaderboard",
                Arr(_accounts.All.OrderByDescending(a => a.Chip).ThenByDescending(a => a.Win).Take(20).Select(UserObj))));
            _handlers["GETMESSAGE"] = (s, p) => s.Reply("GETMESSAGE", Obj("message", Arr(s.User.Inbox.Select(m =>
                Obj("id", m.Id, "userID", s.User.Id, "type", m.Type, "message", m.Message, "parameter", m.Parameter, "isRead", m.IsRead)))));
            _handlers["CLAIM"] = Claim;
            _handlers["CEKBANK"] = (s, p) => s.Reply("CEKBANK", s.User.Pin == null ? Error(Err.UserNotFound) : Obj());
            _handlers["DAFTARBANK"] = DaftarBank;
            _handlers["SIMPANAMBIL"] = SimpanAmbil;
        }

        void AddFriend(Session s, ISFSObject p)
        {
            var id = p.GetInt("friendID");
            if (id == s.User.Id)
                s.Reply("ADDFRIEND", Error(Err.SelfFriendNotAllowed));
            else if (_accounts.Find(id) == null)
                s.Reply("ADDFRIEND", Error(Err.UserPlayerNotfound));
            else
            {
                if (!s.User.Friends.Contains(id))
                    s.User.Friends.Add(id);
                _accounts.Save();
                s.Reply("ADDFRIEND", Obj());
            }
        }

        /// <summary>The other players logged in; with all false only those not at a game table.</summary>
        void OnlinePlayer(Session s, ISFSObject p)
        {
            var all = p.GetBool("all");
            var users = _sessions.Where(x => x.User != null && x.User != s.User && (all || x.Room == null || !x.Room.Game))
                .Select(x => x.User).Distinct();
            s.Reply("ONLINEPLAYER", Obj("onlinePlayer", Arr(users.Select(UserObj))));
        }

        void FriendRoom(Session s, ISFSObject p)
        {
            var id = p.GetInt("friendID");
            var friend = _sessions.FirstOrDefault(x => x.User != null && x.User.Id == id);
            if (friend == null)
                s.Reply("FRIENDROOM", Error(Err.UserPlayerNotfound));
            else if (friend.Room == null || !friend.Room.Game)
                s.Reply("FRIENDROOM", Error(Err.NoRoomAvailable));
            else
                s.Reply("FRIENDROOM", Obj("friendID", id, "id", friend.Room.Id));
        }

        /// <summary>A chip message credits its chips once.</summary>
        void Claim(Session s, ISFSObject p)
        {
            var mail = s.User.Inbox.FirstOrDefault(m => m.Id == p.GetInt("messageID"));
            if (mail == null || mail.Type != "chip" || mail.IsRead != 0)
            {
                s.Reply("CLAIM", Error(Err.Forbidden));
                return;
            }
            mail.IsRead = 1;
            s.User.Chip += mail.Parameter;
            s.Reply("CLAIM", Obj());
            Changed(s.User);
        }

        /// <summary>Registers the PIN when the account has none, otherwise opens the bank with it.</summary>
        void DaftarBank(Session s, ISFSObject p)
        {
            var pin = p.GetUtfString("pin") ?? "";
            if (!Regex.IsMatch(pin, @"^\d{4,6}$"))
                s.Reply("DAFTARBANK", Error(Err.InvalidPinLength));
            else if (s.User.Pin != null && s.User.Pin != pin)
                s.Reply("DAFTARBANK", Error(Err.InvalidPin));
            else
            {
                s.User.Pin = pin;
                _accounts.Save();
                s.BankOpen = true;
                s.Reply("DAFTARBANK", BankObj(s.User));
            }
        }

        /// <summary>Deposits chips from the hand into the bank, or withdraws them; neither side goes below zero.</summary>
        void SimpanAmbil(Session s, ISFSObject p)
        {
            var amount = p.GetLong("chip");
            var deposit = p.GetBool("deposit");
            if (!s.BankOpen)
                s.Reply("SIMPANAMBIL", Error(Err.Forbidden));
            else if (amount <= 0 || amount > (deposit ? s.User.Chip : s.User.Bank))
                s.Reply("SIMPANAMBIL", Error(Err.NotEnoughChips));
            else
            {
                s.User.Chip += deposit ? -amount : amount;
                s.User.Bank += deposit ? amount : -amount;
                s.Reply("SIMPANAMBIL", BankObj(s.User));
                Changed(s.User);
            }
        }

        static SFSObject BankObj(Account a)
        {
            return Obj("bankAccount", Obj("chip", a.Chip, "bank", a.Bank));
        }
    }
}
