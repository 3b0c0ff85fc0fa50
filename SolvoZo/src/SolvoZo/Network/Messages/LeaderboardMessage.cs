/*
 * Builds the leaderboard as UserData entries kept in the order the server sends them.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using SolvoZo.Game.Data;

namespace SolvoZo.Network.Messages
{
    public class LeaderboardMessage : BaseMessage
    {
        public List<UserData> Leaderboard { get; private set; }

        public LeaderboardMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            // Leaderboard stays null on an error reply because this method is skipped.
            Leaderboard = new List<UserData>();
            var array = data.GetSFSArray("leaderboard");
            for (var i = 0; i < array.Size(); i++)
                Leaderboard.Add(new UserData(array.GetSFSObject(i)));
        }
    }
}
