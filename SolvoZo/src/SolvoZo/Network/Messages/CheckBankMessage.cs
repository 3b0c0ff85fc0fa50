/*
 * Parses a bank-check reply; only the base error check runs, and LoadData reads nothing.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Network.Messages
{
    public class CheckBankMessage : BaseMessage
    {
        public CheckBankMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
        }
    }
}
