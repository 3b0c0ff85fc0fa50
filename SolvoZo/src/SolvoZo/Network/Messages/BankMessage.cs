/*
 * Parses a bank reply into a BankAccount built from its bankAccount object, unless the reply has
 * an error code.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Network.Messages
{
    public class BankMessage : BaseMessage
    {
        public BankAccount Account { get; private set; }

        public BankMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            Account = new BankAccount(data.GetSFSObject("bankAccount"));
        }
    }
}
