/*
 * Parses an add-friend reply, which carries no data beyond the base class error check.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Network.Messages
{
    public class AddFriendMessage : BaseMessage
    {
        public AddFriendMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
        }
    }
}
