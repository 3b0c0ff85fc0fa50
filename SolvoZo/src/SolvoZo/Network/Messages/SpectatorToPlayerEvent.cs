/*
 * Wraps a SmartFox spectator-to-player event, pulling the room, the user and an optional player id
 * from its parameters.
 */
using Sfs2X.Core;
using Sfs2X.Entities;

namespace SolvoZo.Network.Messages
{
    public class SpectatorToPlayerEvent
    {
        public SFSRoom Room { get; private set; }
        public SFSUser User { get; private set; }
        public int? PlayerId { get; private set; }

        public SpectatorToPlayerEvent(BaseEvent evt)
        {
            Room = evt.Params["room"] as SFSRoom;
            User = evt.Params["user"] as SFSUser;
            // PlayerId is null when the playerId value is not an int.
            PlayerId = evt.Params["playerId"] as int?;
        }
    }
}
