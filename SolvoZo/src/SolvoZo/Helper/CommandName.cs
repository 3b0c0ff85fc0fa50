/*
 * Collects the command names the client and server use to tag requests and replies. Each string
 * must match the server's spelling exactly, including the space in CHANGE PASSWORD and the dots in
 * the ADM names.
 */
using System;

namespace SolvoZo.Helper
{
    /// <summary>
    /// Contains the name of the command for passing messages between client and server
    /// </summary>
    [Serializable]
    public class CommandName
    {
        /// <summary>
        /// Account and lobby commands; LoginWithFacebook sends FACEBOOKLOGIN, so a constant's name
        /// and its wire string need not match.
        /// </summary>
        public const string Login = "LOGIN";
        public const string Logout = "LOGOUT";
        public const string LoginWithFacebook = "FACEBOOKLOGIN";
        public const string Signup = "SIGNUP";
        public const string ChangePassword = "CHANGE PASSWORD";
        public const string Leaderboard = "LEADERBOARD";
        public const string OnlinePlayer = "ONLINEPLAYER";
        public const string RoomList = "ROOMLIST";
        
        /// <summary>
        /// Profile edits, with one command per field plus a whole-profile update.
        /// </summary>
        public const string UpdateUserData = "UPDATEUSERDATA";
        public const string UpdateDisplayName = "UPDATEDISPLAYNAME";
        public const string UpdateGender = "UPDATEGENDER";
        public const string UpdatePhoto = "UPDATEPHOTO";
        public const string UpdateProfile = "UPDATEPROFILE";

        /// <summary>
        /// Friend, invite and inbox commands.
        /// </summary>
        public const string FriendList = "FRIENDLIST";
        public const string AddFriend = "ADDFRIEND";
        public const string CheckFriend = "CHECKFRIEND";
        public const string FriendRoom = "FRIENDROOM";
        public const string InviteFriend = "INVITEFRIEND";
        public const string GetMessage = "GETMESSAGE";
        public const string Claim = "CLAIM";

        /// <summary>
        /// Chat and broadcast names; BroadcastWinner uses the shortened WINBCAST.
        /// </summary>
        public const string Message = "MESSAGE";
        public const string BroadcastMessage = "BROADMESSAGE";
        public const string BroadcastWinner = "WINBCAST";

        /// <summary>
        /// Room entry, exit and chip top-up.
        /// </summary>
        public const string EnterRoom = "ENTERROOM";
        public const string QuitRoom = "QUITROOM";
        public const string AddChip = "ADDCHIP";

        /// <summary>
        /// Qiu Qiu table traffic and seating; the QQ_ prefix marks game-specific commands.
        /// </summary>
        public const string AutoMatchQq = "QQ_AUTOMATCH";
        public const string QqGameUpdate = "QQ_UPDATE";
        public const string QqGameCommand = "QQ_COMMAND";
        public const string QqTableUpdate = "QQ_TUPDATE";
        public const string Sit = "SIT";
        public const string StandUp = "STAND";

        /// <summary>
        /// Bank commands; CheckBank sends CEKBANK, not CHECKBANK.
        /// </summary>
        public const string DaftarBank = "DAFTARBANK";
        public const string SimpanAmbil = "SIMPANAMBIL";
        public const string CheckBank = "CEKBANK";
        
        public const string InAppPurchase = "IAP";
		
		/// <summary>
		/// Admin room commands use a dotted ADM. prefix rather than upper-case words.
		/// </summary>
		public const string JoinAdminRoom = "ADM.Join";
		public const string InviteAdminRoom = "ADM.Invite";
		public const string AdminUpdate = "ADM.Update";

        /// <summary>
        /// Transfer request and confirmation names.
        /// </summary>
        public const string TransferRequest = "TRF_REQ";
        public const string TransferConfirm = "TRF_CON";
    }
}
