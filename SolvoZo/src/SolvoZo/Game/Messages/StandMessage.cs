/*
 * Parses a stand message: LoadData reads the byte under "seatID" into Chair, and no other field is
 * read.
 */
using Sfs2X.Entities.Data;
using SolvoZo.Game.Data;
using SolvoZo.Network.Messages;

namespace SolvoZo.Game.Messages
{
    public class StandMessage : BaseMessage
    {
        public int Chair { get; private set; }

        public StandMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            Chair = data.GetByte("seatID");
        }
    }
}
