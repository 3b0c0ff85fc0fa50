/*
 * Parses an incoming text message into its sender and message strings; both stay null when the
 * reply holds an error.
 */
using Sfs2X.Entities.Data;
using SolvoZo.UI;
using UnityEngine;

namespace SolvoZo.Network.Messages
{
    public class MessageMessage : BaseMessage
    {
        public string Sender { get; private set; }
        public string Message { get; private set; }

        public MessageMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            Sender = data.GetUtfString("sender");
            Message = data.GetUtfString("message");
        }
    }
}
