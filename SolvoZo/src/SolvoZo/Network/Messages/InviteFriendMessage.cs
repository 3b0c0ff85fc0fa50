/*
 * Parses an invite reply into the chip amount read from its chip key.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Network.Messages
{
    public class InviteFriendMessage : BaseMessage
    {
        public long Chips { get; private set; }

        public InviteFriendMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            Chips = data.GetLong("chip");
        }
    }
}
