/*
 * Parses a win broadcast into the winner's name, combo and prize.
 */
using Sfs2X.Entities.Data;
using SolvoZo.Game.QQ;

namespace Assets.Scripts.Main.Network.Messages
{
    public class QqWinBroadcastMessage : SolvoZo.Network.Messages.BaseMessage
    {
        public QqCombo Combo { get; private set; }
        public long Prize { get; private set; }
        public string Name { get; private set; }

        public QqWinBroadcastMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            Combo = (QqCombo)data.GetByte("combo");
            // The prize is read from the chip key; Combo.GetString turns the combo into display
            // text.
            Prize = data.GetLong("chip");
            Name = data.GetUtfString("name");
        }
    }
}
