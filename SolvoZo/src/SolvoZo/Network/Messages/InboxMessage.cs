/*
 * Parses the inbox array into Msg records, each copying the id, user id, type, text, numeric
 * parameter and read flag from one server object.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace SolvoZo.Network.Messages
{
    public class InboxMessage : BaseMessage
    {
        public List<Msg> Messages;

        public InboxMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            Messages = new List<Msg>();
            // Messages stays null when the reply holds an error, since LoadData never runs.
            var array = data.GetSFSArray("message");
            for (var i = 0; i < array.Size(); i++)
                Messages.Add(new Msg(array.GetSFSObject(i)));
        }
    }

    public class Msg
    {
        public int Id;
        public int UserId;
        public string Type;
        public string Message;
        public long Parameter;

        /// <summary>
        /// The read flag arrives as an int; IsRead treats any non-zero value as read.
        /// </summary>
        private readonly int _isRead;

        public Msg(ISFSObject data)
        {
            Id = data.GetInt("id");
            UserId = data.GetInt("userID");
            Type = data.GetUtfString("type");
            Message = data.GetUtfString("message");
            Parameter = data.GetLong("parameter");
            _isRead = data.GetInt("isRead");
        }

        public bool IsRead()
        {
            return _isRead != 0;
        }
    }
}
