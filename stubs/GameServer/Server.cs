/*
 * Stand-in for the game's server: sessions, rooms and the command handlers. Each client message is handled under one
 * lock. The SFS login request ("_r": login) answers with an SFS event; an extension request ("_r": ext) is routed by
 * its command name to a handler of _handlers, which answers with extension responses (the keys and types that the
 * client's NetworkCallback and message classes read). An error is the Byte key errorCode alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace GameServer
{
    /// <summary>The client's Errors codes.</summary>
    public enum Err : byte
    {
        UserAlreadyExist = 1, LoginFailed, ServerError, UserPlayerNotfound, Forbidden, SelfFriendNotAllowed, FailedToJoinRoom,
        ChairNotAvailable, NotEnoughChips, NoRoomAvailable, InvalidPin, InvalidPinLength, UserNotFound, EmailConfirm,
        InvalidSignUp, InvalidUsername, InvalidEmail, InvalidVersion, NotVIP
    }

    public class Room
    {
        public int Id;
        public string Name, Group = "default";
        public bool Game;
    }

    public class Session
    {
        readonly StreamWriter _writer;
        public Account User;
        public Room Room;
        public bool BankOpen;

        public Session(Stream stream)
        {
            _writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
        }

        public void Event(string type, SFSObject msg)
        {
            msg.PutUtfString("_e", type);
            try { lock (_writer) _writer.WriteLine(Wire.Write(msg)); }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void Reply(string cmd, ISFSObject data)
        {
            Event(SFSEvent.EXTENSION_RESPONSE, Server.Obj("cmd", cmd, "params", data));
        }
    }

    public partial class Server
    {
        public const string ClientVersion = "1.0";
        const long StartChips = 100000, WelcomeGift = 50000;

        readonly Accounts _accounts;
        public readonly string PictureDir;
        readonly List<Session> _sessions = new List<Session>();
        readonly List<Room> _rooms = new List<Room>();
        readonly Dictionary<string, Action<Session, ISFSObject>> _handlers;

        public Server(Accounts accounts, string pictureDir)
        {
            _accounts = accounts;
            PictureDir = pictureDir;
            _handlers = new Dictionary<string, Action<Session, ISFSObject>>
            {
                ["SIGNUP"] = SignUp,
                ["LOGOUT"] = (s, p) => { s.Reply("LOGOUT", Obj()); Logout(s); },
                ["CHANGE PASSWORD"] = ChangePassword,
                ["UPDATEDISPLAYNAME"] = UpdateDisplayName,
                ["UPDATEGENDER"] = UpdateGender,
                ["UPDATEPHOTO"] = UpdatePhoto,
            };
            AddHomeHandlers();
            AddRoomHandlers();
            AddAdminHandlers();
        }

        public void Run(TcpClient tcp)
        {
            var session = new Session(tcp.GetStream());
            lock (this) _sessions.Add(session);
            try
            {
                var reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                    lock (this)
                    {
                        try { Handle(session, Wire.Read(line)); }
                        catch (Exception e) { Console.WriteLine("Error handling " + line + ": " + e); }
                    }
            }
            catch (IOException) { }
            lock (this)
            {
                Logout(session);
                _sessions.Remove(session);
            }
            tcp.Close();
        }

        void Handle(Session s, SFSObject msg)
        {
            switch (msg.GetUtfString("_r"))
            {
                case "login":
                    Login(s, msg);
                    break;
                case "ext":
                    var cmd = msg.GetUtfString("cmd");
                    Action<Session, ISFSObject> handler;
                    Console.WriteLine((s.User == null ? "-" : s.User.Username) + ": " + cmd);
                    if (!_handlers.TryGetValue(cmd, out handler))
                        Console.WriteLine("No handler for " + cmd);
                    else if (s.User == null && cmd != "SIGNUP")
                        s.Reply(cmd, Error(Err.Forbidden));
                    else
                        handler(s, msg.GetSFSObject("params"));
                    break;
            }
        }

        void Join(Session s, Room room)
        {
            if (s.Room != room)
                Leave(s);
            s.Room = room;
            s.Event(SFSEvent.ROOM_JOIN, Obj("room", RoomObj(room)));
        }

        void Logout(Session s)
        {
            Leave(s);
            s.User = null;
            s.BankOpen = false;
        }

        #region Account

        void Login(Session s, SFSObject msg)
        {
            var a = _accounts.Find(msg.GetUtfString("user") ?? "");
            var err = msg.GetSFSObject("params").GetUtfString("version") != ClientVersion ? Err.InvalidVersion
                : a == null ? Err.UserNotFound
                : a.Password != msg.GetUtfString("pass") ? Err.LoginFailed
                : (Err?)null;
            if (err != null)
            {
                s.Event(SFSEvent.LOGIN_ERROR, Obj("errorMessage", err.ToString(), "errorCode", (short)err));
                return;
            }
            Logout(s);
            s.User = a;
            a.Date = DateTime.Now.ToString("yyyy-MM-dd");
            a.Time = DateTime.Now.ToString("HH:mm:ss");
            _accounts.Save();
            s.Event(SFSEvent.LOGIN, Obj("user", Obj("id", a.Id, "name", a.Username), "data", Obj("userData", UserObj(a))));
        }

        void SignUp(Session s, ISFSObject p)
        {
            var name = p.GetUtfString("username") ?? "";
            var password = p.GetUtfString("password");
            var email = p.GetUtfString("email") ?? "";
            var err = !Regex.IsMatch(name, "^[A-Za-z0-9_]{3,16}$") ? Err.InvalidUsername
                : _accounts.Find(name) != null ? Err.UserAlreadyExist
                : !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") || _accounts.All.Any(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase)) ? Err.InvalidEmail
                : string.IsNullOrEmpty(password) || password != p.GetUtfString("password2") ? Err.InvalidSignUp
                : (Err?)null;
            if (err != null)
            {
                s.Reply("SIGNUP", Error(err.Value));
                return;
            }
            var a = _accounts.Add(name, password, email);
            a.Chip = StartChips;
            a.Inbox.Add(new Mail { Id = 1, Type = "chip", Message = "Welcome! Here are " + WelcomeGift + " chips.", Parameter = WelcomeGift });
            _accounts.Save();
            s.Reply("SIGNUP", Obj());
        }

        void ChangePassword(Session s, ISFSObject p)
        {
            var password = p.GetUtfString("password");
            if (p.GetUtfString("password0") != s.User.Password)
                s.Reply("CHANGE PASSWORD", Error(Err.LoginFailed));
            else if (string.IsNullOrEmpty(password) || password != p.GetUtfString("password2"))
                s.Reply("CHANGE PASSWORD", Error(Err.InvalidSignUp));
            else
            {
                s.User.Password = password;
                _accounts.Save();
                s.Reply("CHANGE PASSWORD", Obj());
            }
        }

        void UpdateDisplayName(Session s, ISFSObject p)
        {
            var name = (p.GetUtfString("displayName") ?? "").Trim();
            if (name.Length > 0 && name.Length <= 20)
                s.User.Name = name;
            Changed(s.User);
        }

        void UpdateGender(Session s, ISFSObject p)
        {
            var gender = (p.GetUtfString("gender") ?? "").ToLowerInvariant();
            if (gender == "male" || gender == "female")
                s.User.Gender = gender;
            Changed(s.User);
        }

        void UpdatePhoto(Session s, ISFSObject p)
        {
            var photo = p.GetByteArray("photo");
            if (photo != null && photo.Length > 0)
            {
                Directory.CreateDirectory(PictureDir);
                var old = s.User.Photo;
                s.User.Photo = s.User.Id + "_" + DateTime.Now.Ticks + ".jpg";
                File.WriteAllBytes(Path.Combine(PictureDir, s.User.Photo), photo.Bytes);
                if (!string.IsNullOrEmpty(old))
                    File.Delete(Path.Combine(PictureDir, old));
            }
            Changed(s.User);
        }

        #endregion

        /// <summary>Saves the accounts and pushes UPDATEUSERDATA to the user's sessions.</summary>
        void Changed(Account a)
        {
            _accounts.Save();
            foreach (var s in _sessions.Where(x => x.User == a))
                s.Reply("UPDATEUSERDATA", UserObj(a));
        }

        static SFSObject UserObj(Account a)
        {
            return Obj("id", a.Id, "username", a.Username, "name", a.Name, "gender", a.Gender, "chip", a.Chip, "win", a.Win,
                "lose", a.Lose, "maxChip", a.MaxChip, "photo", a.Photo, "vipTime", a.VipTime, "date", a.Date, "time", a.Time);
        }

        SFSObject RoomObj(Room r)
        {
            var o = Obj("id", r.Id, "name", r.Name, "group", r.Group);
            if (r is QqTable)
                o.PutSFSObject("vars", Obj("data", RoomData((QqTable)r)));
            return o;
        }

        static SFSObject Error(Err err) { return Obj("errorCode", (byte)err); }

        static SFSArray Arr(IEnumerable<ISFSObject> items)
        {
            var arr = new SFSArray();
            foreach (var o in items) arr.AddSFSObject(o);
            return arr;
        }

        /// <summary>An SFSObject from key, value pairs, each value typed by its C# type (mind int against long).</summary>
        public static SFSObject Obj(params object[] kv)
        {
            var o = new SFSObject();
            for (var i = 0; i < kv.Length; i += 2)
            {
                var key = (string)kv[i];
                switch (kv[i + 1])
                {
                    case null: o.PutNull(key); break;
                    case bool b: o.PutBool(key, b); break;
                    case byte y: o.PutByte(key, y); break;
                    case short h: o.PutShort(key, h); break;
                    case int n: o.PutInt(key, n); break;
                    case long l: o.PutLong(key, l); break;
                    case string t: o.PutUtfString(key, t); break;
                    case ISFSObject x: o.PutSFSObject(key, x); break;
                    case ISFSArray r: o.PutSFSArray(key, r); break;
                    default: throw new ArgumentException("No SFS type for " + key);
                }
            }
            return o;
        }
    }
}
