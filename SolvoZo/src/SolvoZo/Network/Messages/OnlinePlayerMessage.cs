/*
 * Parses the online player list into UserData objects, and also wraps a SmartFox
 * player-to-spectator event by pulling its room and user from the event parameters.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using SolvoZo.Game.Data;

namespace SolvoZo.Network.Messages
{
    public class OnlinePlayerMessage : BaseMessage
    {
        public List<UserData> Players { get; private set; }

        public OnlinePlayerMessage(SFSObject data) : base(data)
        {
        }

        protected override void LoadData(SFSObject data)
        {
            Players = new List<UserData>();
            var array = data.GetSFSArray("onlinePlayer");
            for (var i = 0; i < array.Size(); i++)
                Players.Add(new UserData(array.GetSFSObject(i)));
        }
    }
    
    public class PlayerToSpectatorEvent
    {
        public Sfs2X.Entities.SFSRoom Room { get; private set; }
        public Sfs2X.Entities.SFSUser User { get; private set; }

        public PlayerToSpectatorEvent(Sfs2X.Core.BaseEvent evt)
        {
            // The as casts give null instead of throwing when a parameter has another type.
            Room = evt.Params["room"] as Sfs2X.Entities.SFSRoom;
            User = evt.Params["user"] as Sfs2X.Entities.SFSUser;
        }
    }
}
