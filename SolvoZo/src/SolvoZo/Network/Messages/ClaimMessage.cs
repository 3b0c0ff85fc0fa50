/*
 * Parses a claim reply; it carries no fields beyond the base error check.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Network.Messages
{
    public class ClaimMessage : BaseMessage
    {
        public ClaimMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
        }
    }
}
