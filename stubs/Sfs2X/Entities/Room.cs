/*
 * Replacement for the SmartFox 2X client API's Room and User entities, as the game server stand-in describes them:
 * a room is {id, name, group, vars: {name: SFSObject value}}, a user is {id, name, playerId}.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public interface Room
    {
        int Id { get; }
        string Name { get; }
        string GroupId { get; }
        RoomVariable GetVariable(string name);
    }

    public class SFSRoom : Room
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public string GroupId { get; private set; }
        readonly ISFSObject _vars;

        internal SFSRoom(ISFSObject o)
        {
            _vars = o.GetSFSObject("vars") ?? new SFSObject();
            Id = o.GetInt("id");
            Name = o.GetUtfString("name");
            GroupId = o.GetUtfString("group");
        }

        /// <summary>The room variable of that name, or null.</summary>
        public RoomVariable GetVariable(string name)
        {
            return _vars.ContainsKey(name) ? new SFSRoomVariable(_vars.GetSFSObject(name)) : null;
        }
    }

    public interface User
    {
        int Id { get; }
        string Name { get; }
        int PlayerId { get; }
    }

    public class SFSUser : User
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public int PlayerId { get; private set; }

        internal SFSUser(ISFSObject o)
        {
            Id = o.GetInt("id");
            Name = o.GetUtfString("name");
            PlayerId = o.GetInt("playerId");
        }
    }
}

namespace Sfs2X.Entities.Variables
{
    public interface RoomVariable
    {
        ISFSObject GetSFSObjectValue();
    }

    public class SFSRoomVariable : RoomVariable
    {
        readonly ISFSObject _value;

        public SFSRoomVariable(ISFSObject value) { _value = value; }

        public ISFSObject GetSFSObjectValue() { return _value; }
    }
}
