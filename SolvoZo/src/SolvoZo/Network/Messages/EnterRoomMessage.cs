/*
 * Parses an enter-room reply; the base constructor handles any error code, and LoadData reads no
 * fields.
 */
using Sfs2X.Entities.Data;
using SolvoZo.Game.QQ;

namespace SolvoZo.Network.Messages
{
    public class EnterRoomMessage : BaseMessage
    {
        public QqRoom QqRoom { get; private set; }

        public EnterRoomMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
        }
    }
}
