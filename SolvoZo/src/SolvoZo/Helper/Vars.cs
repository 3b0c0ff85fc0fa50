/*
 * Holds string keys as compile-time constants, grouped into purchase, bank, account, room, game,
 * friend and message data. Some constants share one string value, so two names can reach the same
 * entry in any string-keyed data; changing one of these values leaves its twin unchanged.
 */
namespace SolvoZo.Helper
{
    public static class Vars
    {
        /// <summary>
        /// Purchase keys for a product and its transaction.
        /// </summary>
        public const string ProductId = "productID";
        public const string TransactionId = "transactionID";

        /// <summary>
        /// Bank keys. BankId holds the same string as UserId below, so a lookup by either name
        /// reads the same entry.
        /// </summary>
        public const string Bank = "bank";
        public const string BankAccount = "bankAccount";
        public const string BankId = "userID";
        public const string BankPin = "pin";
        public const string BankRegistered = "registered";

        /// <summary>
        /// Account keys. OldPassword, Password and PasswordConfirm differ only by suffix, so each
        /// name selects a separate entry.
        /// </summary>
        public const string DisplayName = "displayName";
        public const string Email = "email";
        public const string Gender = "gender";
        public const string Id = "id";
        public const string IsSuccess = "isSuccess";
        public const string Lobby = "Lobby";
        public const string Zone = "SolvoZo";
        public const string Message = "message";
        public const string OldPassword = "password0";
        public const string Password = "password";
        public const string PasswordConfirm = "password2";
        public const string Version = "version";
        public const string Photo = "photo";
        public const string UserData = "userData";
        public const string Username = "username";
        public const string Locale = "locale";
        public const string Lose = "lose";
        public const string Name = "name";
        public const string Win = "win";
        /// <summary>
        /// Holds the same string as RoomMaxChip, so both constants address one key.
        /// </summary>
        public const string MaxChip = "maxChip";

        /// <summary>
        /// Time and room keys. RoomId and RoomName reuse the strings of Id and Name, so room and
        /// user data share those key spellings.
        /// </summary>
        public const string Date = "date";
        public const string Time = "time";
        public const string VipTime = "vipTime";
        public const string RoomAllIn = "allIn";
        public const string RoomBidTime = "bidTime";
        public const string RoomBlind = "blind";
        public const string RoomBotCount = "botCount";
        public const string RoomBotDelay = "botDelay";
        public const string RoomExtension = "roomExtension";
        public const string RoomExtensionName = "__lib__";
        public const string RoomFirstCardOpen = "firstCardOpen";
        public const string RoomGroup = "group";
        public const string RoomGroupName = "groupName";
        public const string RoomId = "id";
        public const string RoomIsRoot = "root";
        public const string RoomLinkKey = "key";
        public const string RoomList = "roomList";
        public const string RoomMaxChip = "maxChip";
        public const string RoomMaxPlayer = "maxPlayer";
        public const string RoomMinChip = "minChip";
        public const string RoomName = "name";
        public const string RoomOpenCardIncrement = "openCardIncrement";
        public const string RoomPlayerCount = "playerCount";
        public const string RoomTax = "tax";
        public const string RoomTimeOut = "timeOut";
        public const string RoomUpdateTime = "updateTime";
        public const string RoomOpenCards = "openCards";
        public const string RoomUseBot = "useBot";
        public const string RoomData = "data";

        /// <summary>
        /// Game message keys for chips, game type, command, seat, sender and error code.
        /// </summary>
        public const string Chip = "chip";
        public const string Qq = "QQ";
        public const string Poker = "Poker";
        public const string Command = "command";
        public const string SeatId = "seatID";
        public const string Sender = "sender";
        public const string ErrorCode = "errorCode";
        public const string Leaderboard = "leaderboard";

        /// <summary>
        /// Friend keys; UserId repeats BankId's string, so the two work interchangeably as keys.
        /// </summary>
        public const string FriendList = "friendList";
        public const string UserId = "userID";
        public const string FriendId = "friendID";
        public const string IsFriend = "isFriend";

        /// <summary>
        /// Keys for a message ID and online players.
        /// </summary>
        public const string MessageId = "messageID";
        public const string OnlinePlayer = "onlinePlayer";
    }
}
