/*
 * Routes server responses, identified by a command string, to static callbacks that UI and game
 * code subscribe to. Handle switches on the command, usually wraps the SFSObject payload in a
 * typed message and invokes the matching delegate only when one is set; with no subscriber the
 * response is silently dropped. Some commands instead change shared NetworkManager state (room
 * list, user data, saved credentials) or go straight to the QQGameControl singleton.
 * ClearAllCallback resets a subset of the delegates, and unknown commands are only logged together
 * with a dump of their payload.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Main.Network.Messages;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using SolvoZo.Game;
using SolvoZo.Game.Messages;
using SolvoZo.Game.QQ;
using SolvoZo.Game.QQ.Messages;
using SolvoZo.Gameplay.QQ;
using SolvoZo.Network.Messages;
using UnityEngine;
using UnityEngine.Events;

namespace SolvoZo.Network
{
	/// <summary>
	/// Holds only static members, so every subscriber and every Handle call shares one set of
	/// callbacks for the whole process.
	/// </summary>
	public class NetworkCallback
	{
		public static UnityEvent OnConnectionToServer  = new UnityEvent();

        public static UnityEvent OnConnectionLost = new UnityEvent();

		public static UnityEvent OnUserDataChanged = new UnityEvent();
        public static UnityEvent OnLoginToLobby = new UnityEvent();
        /// <summary>
        /// Plain Action fields, unlike the UnityEvents above, can be overwritten by assigning with
        /// =, which replaces every earlier subscriber instead of adding to them.
        /// </summary>
        public static Action<bool, string> OnLoginToLobbyFailed;
        public static Action<LoginMessage> OnLogin;
		public static Action OnLogout;
        public static Action<SignUpMessage> OnSignUp;
        public static Action<ChangePasswordMessage> OnChangePassword;
		public static Action<List<QqRoom>> OnGetRoomList;
		public static Action<Room> OnJoinRoom;
		public static Action<QuitRoomMessage> OnQuitRoom;
		public static Action<EnterRoomMessage> OnEnterRoom;
		public static Action<MessageMessage> OnGetMessage;
		public static Action<string> OnAdminMessage;
        public static Action<QqWinBroadcastMessage> OnQqWinBroadcast;
		public static Action<AddFriendMessage> OnFriendAdded;
        public static Action<FriendRoomMessage> OnGetFriendRoom;
        public static Action<CheckFriendMessage> OnCheckFriend;
        public static Action<LeaderboardMessage> OnGetLeaderboard;
        public static Action<FriendListMessage> OnGetFriendList;
        public static Action<OnlinePlayerMessage> OnGetOnlineUserList;
        public static Action<string> OnUploadPhotoError;
	    public static Action<BankMessage> OnSimpanAmbil;
	    public static Action<BankMessage> OnDaftarBank;
        public static Action<CheckBankMessage> OnCheckBankAccount;
        public static Action<InviteFriendMessage> OnFriendInvited;
        public static Action<InboxMessage> OnGetInbox;
	    public static Action<ClaimMessage> OnClaimed;
        public static Action<string, string> OnAdminInvite;
	    public static Action<ISFSObject> OnAdminUpdate;
        public static Action<long> OnTransferRequest;
        public static Action<bool, bool> OnTransferConfirm;
        public static Action<PlayerToSpectatorEvent> OnPlayerToSpectator;
        public static Action<SpectatorToPlayerEvent> OnSpectatorToPlayer;

        /// <summary>
        /// Drops all subscribers of the callbacks listed below by assigning null. The other
        /// callbacks, such as OnChangePassword, OnEnterRoom, the friend-list, admin, transfer and
        /// spectator ones, and the connection UnityEvents, keep their subscribers.
        /// </summary>
        public static void ClearAllCallback()
        {
            // RemoveAllListeners removes listeners added at runtime with AddListener; persistent
            // listeners set in the Unity inspector stay.
            OnLoginToLobby.RemoveAllListeners();
            OnLoginToLobbyFailed = null;
            OnLogin = null;
            OnLogout = null;
            OnSignUp = null;
            OnGetRoomList = null;
            OnJoinRoom = null;
            OnQuitRoom = null;
            OnGetMessage = null;
            OnGetLeaderboard = null;
            OnUploadPhotoError = null;
            OnFriendAdded = null;
            OnSimpanAmbil = null;
            OnDaftarBank = null;
            OnCheckBankAccount = null;
            OnFriendInvited = null;
            OnGetInbox = null;
            OnClaimed = null;
            OnGetOnlineUserList = null;
        }

		/// <summary>
		/// The command must match a case label exactly, including case and spaces. Every delegate
		/// is null-checked before it is invoked, because invoking a null delegate throws. Message
		/// objects are built only when someone listens, except for ENTERROOM.
		/// </summary>
		public static void Handle(string cmd, SFSObject data)
		{
			switch (cmd)
			{
				case "LOGIN":
					LoginHandler(data);
					break;
				// The payload is ignored; subscribers receive no arguments.
				case "LOGOUT":
					if (OnLogout != null)
					{
						OnLogout();
					}
					break;
                case "SIGNUP":
                    if (OnSignUp != null)
                    {
                        OnSignUp(new SignUpMessage(data));
                    }
                    break;
                case "CHANGE PASSWORD":
                    if (OnChangePassword != null)
                    {
                        OnChangePassword(new ChangePasswordMessage(data));
                    }
                    break;
                case "ROOMLIST":
					// The existing NetworkManager.Rooms list is cleared and refilled in place, so
					// anyone holding the old reference sees the new rooms. For example, a list of
					// 3 rooms and a payload of 2 leaves that same list object with 2 entries.
					var list = NetworkManager.Rooms;
					var roomList = data.GetSFSArray("roomList");

					if (list == null)
					{
						list = new List<QqRoom>();
					}
					else
					{
						list.Clear();
					}

					for (var idx = 0; idx < roomList.Size(); idx ++)
					{
						list.Add(new QqRoom(roomList.GetSFSObject(idx)));
					}

					// Matters only when no list existed before and a new one was created above.
					NetworkManager.Rooms = list;

					if (OnGetRoomList != null)
					{
						OnGetRoomList(list);
					}
					break;
	            case "ENTERROOM":
		            // Made even when nobody listens, so that a refusal shows its error: the lobby's room click waits for none.
		            var enterRoom = new EnterRoomMessage(data);
		            if (OnEnterRoom != null)
		            {
			            OnEnterRoom(enterRoom);
		            }
		            break;
	            case "QUITROOM":
		            {
			            if (OnQuitRoom != null)
			            {
				            OnQuitRoom(new QuitRoomMessage(data));
			            }
		            }
		            break;
	            case "UPDATEUSERDATA":
		            {
			            // Updates addressed to another user's id are ignored. This relies on
			            // NetworkManager.UserData already existing, otherwise reading Id throws.
			            // Returning here has the same effect as break, since nothing follows the
			            // switch.
			            if (data.GetInt("id") != NetworkManager.UserData.Id)
			            {
				            return;
			            }

			            NetworkManager.UserData.Update(data);
		            }
		            break;
	            case "MESSAGE":
		            if (OnGetMessage != null)
		            {
			            OnGetMessage(new MessageMessage(data));
		            }
		            break;
                case "WINBCAST":
                    if (OnQqWinBroadcast != null)
                    {
                        OnQqWinBroadcast(new QqWinBroadcastMessage(data));
                    }
                    break;
                case "LEADERBOARD":
                    if (OnGetLeaderboard != null)
                    {
                        OnGetLeaderboard(new LeaderboardMessage(data));
                    }
                    break;
                case "FRIENDLIST":
                    if (OnGetFriendList != null)
                    {
                        OnGetFriendList(new FriendListMessage(data));
                    }
                    break;
	            case "ADDFRIEND":
		            if (OnFriendAdded != null)
		            {
			            OnFriendAdded(new AddFriendMessage(data));
		            }
		            break;
                case "CHECKFRIEND":
                    if (OnCheckFriend != null)
                    {
                        OnCheckFriend(new CheckFriendMessage(data));
                    }
                    break;
                case "FRIENDROOM":
                    if (OnGetFriendRoom != null)
                    {
                        OnGetFriendRoom(new FriendRoomMessage(data));
                    }
                    break;
                case "CEKBANK":
                    if (OnCheckBankAccount != null)
                    {
                        OnCheckBankAccount(new CheckBankMessage(data));
                    }
                    break;
	            // This command and SIMPANAMBIL both parse into BankMessage; the two are told apart
	            // only by which callback receives the message.
	            case "DAFTARBANK":
		            if (OnDaftarBank != null)
		            {
			            OnDaftarBank(new BankMessage(data));
		            }
		            break;
                case "SIMPANAMBIL":
		            if (OnSimpanAmbil != null)
		            {
			            OnSimpanAmbil(new BankMessage(data));
		            }
		            break;
                case "INVITEFRIEND":
                    if (OnFriendInvited != null)
                    {
                        OnFriendInvited(new InviteFriendMessage(data));
                    }
                    break;
                case "GETMESSAGE":
                    if (OnGetInbox != null)
                    {
                        OnGetInbox(new InboxMessage(data));
                    }
                    break;
                case "CLAIM":
                    if (OnClaimed != null)
                    {
                        OnClaimed(new ClaimMessage(data));
                    }
                    break;
                case "ONLINEPLAYER":
	                if (OnGetOnlineUserList != null)
	                {
		                OnGetOnlineUserList(new OnlinePlayerMessage(data));
	                }
	                break;
				// Game-state commands bypass the delegates and go to the controller singleton, so
				// they are dropped whenever no QQGameControl instance exists.
				case "QQ_UPDATE":
					if (QQGameControl.Instance != null)
					{
						QQGameControl.Instance.OnGameUpdate(new QqUpdateMessage(data));
					}
					break;
				case "QQ_COMMAND":
					if (QQGameControl.Instance != null)
					{
						QQGameControl.Instance.OnCommand(new QqCommandMessage(data));
					}
					break;
                // Only failure replies are expected here. A reply reporting success throws out of
                // Handle to its caller, while a failure is parsed and not acted on further.
                case "SIT":
                    if (QQGameControl.Instance != null)
                    {
                        var sitRequest = new SitMessage(data);

                        if (sitRequest.IsSuccess)
                        {
                            throw new Exception("Sit shouldn't return success");
                        }
                    }
                    break;
                case "STAND":
                    if (QQGameControl.Instance != null)
                    {
                        var standRequest = new StandMessage(data);

                        if (standRequest.IsSuccess)
                        {
                            throw new Exception("Stand shouldn't return success");
                        }
                    }
                    break;
                // The raw payload is passed on unwrapped, so subscribers read its keys themselves.
                case "ADM.Update":
                    if (OnAdminUpdate != null)
                    {
                        OnAdminUpdate(data);
                    }
                    break;
                case "ADM.Invite":
                    if (OnAdminInvite != null)
                    {
                        // Two string fields of the payload, admin then room, are passed in the
                        // order of the delegate's parameters.
                        OnAdminInvite(data.GetUtfString("admin"), data.GetUtfString("room"));
                    }
                    break;
                case "TRF_REQ":
                    if (OnTransferRequest != null)
                    {
                        // The amount is read as a long from the value key.
                        OnTransferRequest(data.GetLong("value"));
                    }
                    break;
                case "TRF_CON":
                    if (OnTransferConfirm != null)
                    {
                        // The accept flag is passed first and the admin flag second, matching the
                        // parameter order of OnTransferConfirm.
                        OnTransferConfirm(data.GetBool("accept"), data.GetBool("admin"));
                    }
                    break;
				default:
					// GetDump(true) adds a formatted view of the payload, so the log shows what an
					// unhandled command carried.
					Debug.LogWarning("No network message handler available for message type " + cmd + "\n" + data.GetDump(true));
					break;
			}
		}

		/// <summary>
		/// On success, the credentials last sent are promoted to the saved ones and the session is
		/// initialized with the returned user data. OnLogin then fires for success and error alike,
		/// and because it comes after Init, listeners see the initialized state.
		/// </summary>
		static void LoginHandler(SFSObject data)
		{
			var result = new LoginMessage(data);

			if (!result.IsError)
			{
				NetworkManager.SavedUsername = NetworkManager.Username;
				NetworkManager.SavedPassword = NetworkManager.Password;
				
				NetworkManager.Init(result.UserData);
			}

			if (OnLogin != null)
			{
				OnLogin(result);
			}
		}
	}
}
