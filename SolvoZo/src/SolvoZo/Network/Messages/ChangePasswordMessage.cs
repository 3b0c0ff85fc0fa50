/*
 * Parses a change-password reply; success or failure is the only information it carries.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Network.Messages
{
    public class ChangePasswordMessage : BaseMessage
    {
        public ChangePasswordMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
        }
    }
}
