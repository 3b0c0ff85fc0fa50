/*
 * Holds one room's settings as read from a server object; the constructor and Update both copy
 * every field, so each update fully replaces the previous values.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Game.QQ
{
    public class QqRoom
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Group { get; private set; }
        public int MaxPlayer { get; private set; }
        public long MinChip { get; private set; }
        public long MaxChip { get; private set; }
        public long Blind { get; private set; }
        public bool AllIn { get; private set; }
        public int PlayerCount { get; private set; }
        public int BidTime { get; private set; }

        public QqRoom(ISFSObject data)
        {
            Update(data);
        }

        public void Update(ISFSObject data)
        {
            Id = data.GetInt("id");
            Name = data.GetUtfString("name");
            Group = data.GetUtfString("group");
            // maxPlayer and playerCount are sent as bytes, so they range from 0 to 255.
            MaxPlayer = data.GetByte("maxPlayer");
            // The chip limits and the blind are read as ints and widened to long.
            MinChip = data.GetInt("minChip");
            MaxChip = data.GetInt("maxChip");
            Blind = data.GetInt("blind");
            AllIn = data.GetBool("allIn");
            PlayerCount = data.GetByte("playerCount");
            BidTime = data.GetInt("bidTime");
        }
    }
}
