/*
 * Parses a sign-up reply; only the base error check applies.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Network.Messages
{
    public class SignUpMessage : BaseMessage
    {
        public SignUpMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
        }
    }
}
