/*
 * Parses a quit-room reply; it holds only the base error information.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Network.Messages
{
    public class QuitRoomMessage : BaseMessage
    {
        public QuitRoomMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
        }
    }
}
