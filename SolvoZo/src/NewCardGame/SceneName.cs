/*
 * Scene name strings kept as constants so every caller uses one spelling; two values contain
 * spaces.
 */
namespace NewCardGame
{
    public  static class SceneName
    {
        public const string QqGame = "QQ_Game";
        public const string QqGameVip = "QQ_Game VIP";
        /// <summary>
        /// The constant's name differs from its string value.
        /// </summary>
        public const string Home = "Main_Menu";
        public const string QqLobby = "QQ_Lobby";
        public const string Reconnect = "Reconnect";
        public const string Login = "Main_Landing";
        public const string Store = "Main_Store";
        public const string Admin="Admin Room";
    }
}
