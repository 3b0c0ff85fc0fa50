/*
 * Wraps a login result: the server constructor reads userData, while the Errors and string
 * constructors create a failed result locally and trigger the same error popup.
 */
using Sfs2X.Entities.Data;
using SolvoZo.Enums;
using SolvoZo.Game.Data;

namespace SolvoZo.Network.Messages
{
    public class LoginMessage : BaseMessage
    {
        public UserData UserData;
        
        public LoginMessage(SFSObject data) : base(data)
        {
        }

        public LoginMessage(Errors err) : base(err)
        {
        }

        public LoginMessage(string err) : base(err)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            UserData = new UserData(data.GetSFSObject("userData"));
        }
    }
}
