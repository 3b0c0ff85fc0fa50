/*
 * Defines two message types. QqCommandMessage casts the "command" byte to QqCommand, and
 * QqUpdateMessage keeps the whole object for callers to read.
 */
using Sfs2X.Entities.Data;
using SolvoZo.Network.Messages;

namespace SolvoZo.Game.QQ.Messages
{
    public class QqCommandMessage : BaseMessage
    {
        private QqCommand _command;

        public QqCommandMessage(SFSObject data) : base(data)
        {
        }

        public QqCommand Command { get { return _command; } }

        protected override void LoadData(SFSObject data)
        {
            // The cast accepts any byte, even one with no named QqCommand member.
            _command = (QqCommand) data.GetByte("command");
        }
    }

    public class QqUpdateMessage : BaseMessage
    {
        public QqUpdateMessage(SFSObject data) : base(data)
        {
        }

        public SFSObject Data { get; private set; }

        protected override void LoadData(SFSObject data)
        {
            Data = data;
        }
    }
}
