/*
 * Replacement for the SmartFox 2X client API's requests. Each one is an SFSObject message whose "_r" names it; the
 * SmartFox replacement writes it on the wire (Sfs2X.Util.Wire) for the game server stand-in.
 */
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
        ISFSObject Message { get; }
    }

    public abstract class BaseRequest : IRequest
    {
        public ISFSObject Message { get; private set; }

        protected BaseRequest(string type)
        {
            Message = new SFSObject();
            Message.PutUtfString("_r", type);
        }

        protected void PutRoom(Room room)
        {
            if (room != null) Message.PutInt("room", room.Id);
        }
    }

    public class LoginRequest : BaseRequest
    {
        public LoginRequest(string userName, string password = "", string zoneName = "", ISFSObject parameters = null) : base("login")
        {
            Message.PutUtfString("user", userName);
            Message.PutUtfString("pass", password);
            Message.PutUtfString("zone", zoneName);
            Message.PutSFSObject("params", parameters ?? new SFSObject());
        }
    }

    public class ExtensionRequest : BaseRequest
    {
        public ExtensionRequest(string extCmd, ISFSObject parameters = null, Room room = null, bool useUDP = false) : base("ext")
        {
            Message.PutUtfString("cmd", extCmd);
            Message.PutSFSObject("params", parameters ?? new SFSObject());
            PutRoom(room);
        }
    }
}
