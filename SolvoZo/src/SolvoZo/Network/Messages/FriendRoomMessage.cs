/*
 * Reads which friend and which room a friend-room reply refers to; the room id comes from the id
 * key.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Network.Messages
{
    public class FriendRoomMessage : BaseMessage
    {
        public int FriendId { get; private set; }
        public int RoomId { get; private set; }

        public FriendRoomMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            FriendId = data.GetInt("friendID");
            RoomId = data.GetInt("id");
        }
    }
}
