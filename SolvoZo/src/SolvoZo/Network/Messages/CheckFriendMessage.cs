/*
 * Parses whether another user is a friend from the isFriend flag, which stays false when the reply
 * holds an error.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Network.Messages
{
    public class CheckFriendMessage : BaseMessage
    {
        public bool IsFriend { get; private set; }

        public CheckFriendMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            IsFriend = data.GetBool("isFriend");
        }
    }
}
