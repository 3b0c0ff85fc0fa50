/*
 * The client's side of the game server. One component, kept across scenes, holds the SmartFox client and
 * the chosen host; the static API holds the session (credentials, the logged-in user, the room list and the
 * room the user is in) and turns each call of the screens into the server command with the keys the server
 * reads (CommandName, Vars). Replies come back through NetworkCallback.Handle.
 */
using System;
using System.Collections.Generic;
using NewCardGame;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using SolvoZo.Game.Data;
using SolvoZo.Game.QQ;
using SolvoZo.Helper;
using SolvoZo.Network.Messages;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SolvoZo.Network
{
    public partial class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Instance { get; private set; }

        public ServerHost Host;
        public int Port = 9933;
        public bool DebugStates;

        public const string Version = "1.0";

        static SmartFox _sfs;
        static readonly List<IRequest> _pending = new List<IRequest>();

        public static UserData UserData { get; private set; }
        public static List<QqRoom> Rooms { get; set; }

        /// <summary>
        /// The room the user is entering or sits in; EnterRoom takes it from the room list.
        /// </summary>
        public static QqRoom QqRoom { get; set; }

        public static string Username { get; set; }
        public static string Password { get; set; }

        /// <summary>
        /// The credentials of the last good login, kept in PlayerPrefs for the next start; null forgets them.
        /// </summary>
        public static string SavedUsername
        {
            get { return Saved("username"); }
            set { Save("username", value); }
        }

        public static string SavedPassword
        {
            get { return Saved("password"); }
            set { Save("password", value); }
        }

        static string Saved(string key)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : null;
        }

        static void Save(string key, string value)
        {
            if (value == null)
                PlayerPrefs.DeleteKey(key);
            else
                PlayerPrefs.SetString(key, value);
        }

        void Awake()
        {
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        void Update()
        {
            if (_sfs != null)
                _sfs.ProcessEvents();
        }

        /// <summary>
        /// Connects to the host and port of the inspector (set by the start); when already connected the
        /// connection is there, and OnConnectionToServer is raised at once.
        /// </summary>
        public static void Connect()
        {
            if (_sfs == null)
            {
                _sfs = new SmartFox();
                _sfs.AddEventListener(SFSEvent.CONNECTION, e => Raise(() =>
                {
                    if ((bool)e.Params["success"])
                        Connected();
                    else
                    {
                        // A failed connection is a failed login: its message shows the error, heard or not, and
                        // the listeners of this attempt are dropped, as on a good one.
                        _pending.Clear();
                        NetworkCallback.OnConnectionToServer.RemoveAllListeners();
                        var message = new LoginMessage((string)e.Params["errorMessage"]);
                        NetworkCallback.OnLogin?.Invoke(message);
                    }
                }));
                _sfs.AddEventListener(SFSEvent.CONNECTION_LOST, e => Raise(() =>
                {
                    NetworkCallback.OnConnectionLost.Invoke();
                    SceneManager.LoadScene(SceneName.Reconnect);
                }));
                _sfs.AddEventListener(SFSEvent.LOGIN, e => Raise(() => OnLogin((SFSObject)e.Params["data"])));
                _sfs.AddEventListener(SFSEvent.LOGIN_ERROR, e => Raise(() =>
                {
                    var data = new SFSObject();
                    data.PutByte("errorCode", (byte)(short)e.Params["errorCode"]);
                    OnLogin(data);
                }));
                _sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e => Raise(() => OnExtension((string)e.Params["cmd"], (SFSObject)e.Params["params"])));
                _sfs.AddEventListener(SFSEvent.ROOM_JOIN, e => Raise(() => OnRoomJoin((Room)e.Params["room"])));
                _sfs.AddEventListener(SFSEvent.ADMIN_MESSAGE, e => Raise(() => NetworkCallback.OnAdminMessage?.Invoke((string)e.Params["message"])));
                _sfs.AddEventListener(SFSEvent.PLAYER_TO_SPECTATOR, e => Raise(() => NetworkCallback.OnPlayerToSpectator?.Invoke(new PlayerToSpectatorEvent(e))));
                _sfs.AddEventListener(SFSEvent.SPECTATOR_TO_PLAYER, e => Raise(() => NetworkCallback.OnSpectatorToPlayer?.Invoke(new SpectatorToPlayerEvent(e))));
            }

            if (_sfs.IsConnected)
                Connected();
            else
                _sfs.Connect(Instance.Host.Ip(), Instance.Port);
        }

        /// <summary>
        /// A failure in one handler is logged, and the events after it are still handed out.
        /// </summary>
        static void Raise(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>
        /// Requests made before the connection was up are sent now. The listeners of OnConnectionToServer wait
        /// for this one connection, so they are dropped once told.
        /// </summary>
        static void Connected()
        {
            NetworkCallback.OnConnectionToServer.Invoke();
            NetworkCallback.OnConnectionToServer.RemoveAllListeners();
            foreach (var request in _pending.ToArray())
                _sfs.Send(request);
            _pending.Clear();
        }

        /// <summary>
        /// A good login leads home, as the sign-in form does, whichever way it was made (auto-login, after
        /// sign-up, reconnect).
        /// </summary>
        static void OnLogin(SFSObject data)
        {
            NetworkCallback.Handle(CommandName.Login, data);
            if (!data.ContainsKey("errorCode"))
                SceneManager.LoadScene(SceneName.Home);
        }

        static void OnExtension(string cmd, SFSObject data)
        {
            NetworkCallback.Handle(cmd, data);
            if (cmd == CommandName.Logout)
                SceneManager.LoadScene(SceneName.Login);
        }

        /// <summary>
        /// Joining a table opens it (the table's settings are its room variable "data"); a room without
        /// them is the admin room.
        /// </summary>
        static void OnRoomJoin(Room room)
        {
            var data = room.GetVariable("data");
            if (data != null)
                QqRoom = new QqRoom(data.GetSFSObjectValue());
            NetworkCallback.OnJoinRoom?.Invoke(room);
            SceneManager.LoadScene(data == null ? SceneName.Admin
                : room.GroupId != null && room.GroupId.Contains("VIP") ? SceneName.QqGameVip : SceneName.QqGame);
        }

        /// <summary>
        /// Called on a good login: the user's data stays the one shared object of the session, and its
        /// changes are told to every screen through NetworkCallback.OnUserDataChanged.
        /// </summary>
        public static void Init(UserData data)
        {
            UserData = data;
            data.OnDataChanged.AddListener(NetworkCallback.OnUserDataChanged.Invoke);
        }

        static void Send(string cmd, ISFSObject data = null)
        {
            if (Instance != null && Instance.DebugStates)
                Debug.Log("NetworkManager.Send " + cmd + (data == null ? "" : "\n" + data.GetDump(true)));

            Send(new ExtensionRequest(cmd, data ?? new SFSObject()));
        }

        static void Send(IRequest request)
        {
            if (_sfs == null || !_sfs.IsConnected)
            {
                _pending.Add(request);
                Connect();
                return;
            }

            _sfs.Send(request);
        }

        static SFSObject Obj(string key, object value)
        {
            var obj = new SFSObject();
            if (value is string) obj.PutUtfString(key, (string)value);
            else if (value is int) obj.PutInt(key, (int)value);
            else if (value is long) obj.PutLong(key, (long)value);
            else if (value is bool) obj.PutBool(key, (bool)value);
            else if (value is byte) obj.PutByte(key, (byte)value);
            return obj;
        }

        #region Account

        public static void Login(string username, string password)
        {
            Username = username;
            Password = password;
            Send(new LoginRequest(username, password, Vars.Zone, Obj(Vars.Version, Version)));
        }

        public static void SignUp(string username, string password, string passwordConfirm, string email)
        {
            Username = username;
            Password = password;
            var obj = Obj(Vars.Username, username);
            obj.PutUtfString(Vars.Password, password);
            obj.PutUtfString(Vars.PasswordConfirm, passwordConfirm);
            obj.PutUtfString(Vars.Email, email);
            Send(CommandName.Signup, obj);
        }

        /// <summary>
        /// Forgets the saved credentials, so the landing page does not log back in by itself.
        /// </summary>
        public static void Logout()
        {
            SavedUsername = null;
            SavedPassword = null;
            Send(CommandName.Logout);
        }

        public static void ChangePassword(string oldPassword, string newPassword, string passwordConfirm)
        {
            var obj = Obj(Vars.OldPassword, oldPassword);
            obj.PutUtfString(Vars.Password, newPassword);
            obj.PutUtfString(Vars.PasswordConfirm, passwordConfirm);
            Send(CommandName.ChangePassword, obj);
        }

        public static void UpdateDisplayName(string displayName)
        {
            Send(CommandName.UpdateDisplayName, Obj(Vars.DisplayName, displayName));
        }

        public static void UpdateGender(string gender)
        {
            Send(CommandName.UpdateGender, Obj(Vars.Gender, gender));
        }

        public static void UpdateProfilePicture(byte[] jpeg)
        {
            var obj = new SFSObject();
            obj.PutByteArray(Vars.Photo, new ByteArray(jpeg));
            Send(CommandName.UpdatePhoto, obj);
        }

        #endregion

        #region Lobby and table

        public static void GetRooms()
        {
            Send(CommandName.RoomList);
        }

        public static void AutoMatchQqGame()
        {
            Send(CommandName.AutoMatchQq);
        }

        public static void EnterRoom(int roomId)
        {
            if (Rooms != null)
                QqRoom = Rooms.Find(room => room.Id == roomId) ?? QqRoom;
            Send(CommandName.EnterRoom, Obj(Vars.RoomId, roomId));
        }

        public static void QuitRoom()
        {
            Send(CommandName.QuitRoom);
        }

        public static void RequestQqGameUpdate()
        {
            Send(CommandName.QqGameUpdate);
        }

        public static void Sit(int seatId, long chip)
        {
            var obj = Obj(Vars.SeatId, (byte)seatId);
            obj.PutLong(Vars.Chip, chip);
            Send(CommandName.Sit, obj);
        }

        public static void SendQqCommand(QqCommand command)
        {
            Send(CommandName.QqGameCommand, Obj(Vars.Command, (byte)command));
        }

        /// <summary>
        /// The amount is the player's whole bid after the raise.
        /// </summary>
        public static void SendQqRaiseCommand(long value)
        {
            var obj = Obj(Vars.Command, (byte)QqCommand.Raise);
            obj.PutLong(Vars.Chip, value);
            Send(CommandName.QqGameCommand, obj);
        }

        public static void SendPublicMessage(string message)
        {
            Send(CommandName.Message, Obj(Vars.Message, message));
        }

        #endregion

        #region Friends and inbox

        public static void GetLeaderboard()
        {
            Send(CommandName.Leaderboard);
        }

        public static void GetFriendList()
        {
            Send(CommandName.FriendList);
        }

        /// <summary>
        /// All online players, or (false) only those free to be invited, not sitting at a table.
        /// </summary>
        public static void GetOnlineList(bool all)
        {
            Send(CommandName.OnlinePlayer, Obj("all", all));
        }

        public static void CheckIfFriend(int userId)
        {
            Send(CommandName.CheckFriend, Obj(Vars.FriendId, userId));
        }

        public static void AddFriend(int userId)
        {
            Send(CommandName.AddFriend, Obj(Vars.FriendId, userId));
        }

        public static void FriendRoom(int friendId)
        {
            Send(CommandName.FriendRoom, Obj(Vars.FriendId, friendId));
        }

        public static void GetInbox()
        {
            Send(CommandName.GetMessage);
        }

        public static void Claim(int messageId)
        {
            Send(CommandName.Claim, Obj(Vars.MessageId, messageId));
        }

        #endregion

        #region Bank and store

        public static void CekBankAccount()
        {
            Send(CommandName.CheckBank);
        }

        /// <summary>
        /// Registers the PIN when the account has none, otherwise opens the account with it.
        /// </summary>
        public static void DaftarBank(string pin)
        {
            Send(CommandName.DaftarBank, Obj(Vars.BankPin, pin));
        }

        /// <summary>
        /// Deposits (simpan) chips from the hand into the bank, or withdraws (ambil) them.
        /// </summary>
        public static void SimpanAmbil(long amount, bool deposit)
        {
            var obj = Obj(Vars.Chip, amount);
            obj.PutBool("deposit", deposit);
            Send(CommandName.SimpanAmbil, obj);
        }

        public static void InAppPurchase(string productId, string transactionId, DateTime purchaseDate)
        {
            var obj = Obj(Vars.ProductId, productId);
            obj.PutUtfString(Vars.TransactionId, transactionId);
            obj.PutUtfString(Vars.Date, purchaseDate.ToString("yyyy-MM-dd HH:mm:ss"));
            Send(CommandName.InAppPurchase, obj);
        }

        #endregion

        #region Admin room

        public static void JoinAdminRoom(string room)
        {
            Send(CommandName.JoinAdminRoom, Obj("room", room));
        }

        public static void InviteAdminRoom(int userId)
        {
            Send(CommandName.InviteAdminRoom, Obj("userID", userId));
        }

        public static void RequestAdminUpdate()
        {
            Send(CommandName.AdminUpdate);
        }

        public static void TransferRequest(long value)
        {
            Send(CommandName.TransferRequest, Obj("value", value));
        }

        public static void TransferConfirm(bool accept)
        {
            Send(CommandName.TransferConfirm, Obj("accept", accept));
        }

        #endregion
    }

    public static class ServerHostExtension
    {
        /// <summary>
        /// Localhost is this machine; another host's address is read from the setting SOLVOZO_HOST_&lt;NAME&gt;
        /// (an environment variable), and is this machine too while that is not set.
        /// </summary>
        public static string Ip(this NetworkManager.ServerHost host)
        {
            if (host == NetworkManager.ServerHost.Localhost)
                return "127.0.0.1";

            return Environment.GetEnvironmentVariable("SOLVOZO_HOST_" + host.ToString().ToUpperInvariant()) ?? "127.0.0.1";
        }
    }
}
