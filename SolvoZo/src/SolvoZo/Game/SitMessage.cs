/*
 * Parses a sit message. The "seatID" byte becomes Chair, and the nested "userData" object builds a
 * UserData, whose constructor runs Update and may start an avatar download.
 */
using Sfs2X.Entities.Data;
using SolvoZo.Game.Data;
using SolvoZo.Network.Messages;

namespace SolvoZo.Game
{
    public class SitMessage : BaseMessage
    {
        public int Chair { get; private set; }
        public UserData Data { get; private set; }

        public SitMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            Chair = data.GetByte("seatID");
            Data = new UserData(data.GetSFSObject("userData"));
        }
    }
}
