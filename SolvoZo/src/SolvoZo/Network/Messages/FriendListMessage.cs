/*
 * Builds the friend list from the friendList array, with one UserData per entry in server order.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using SolvoZo.Game.Data;

namespace SolvoZo.Network.Messages
{
    public class FriendListMessage : BaseMessage
    {
        public List<UserData> Friends { get; private set; }

        public FriendListMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            Friends = new List<UserData>();
            var array = data.GetSFSArray("friendList");
            // An empty array gives an empty list; on error Friends stays null.
            for (var i = 0; i < array.Size(); i++)
                Friends.Add(new UserData(array.GetSFSObject(i)));
        }
    }
}
