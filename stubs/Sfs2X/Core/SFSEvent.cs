/*
 * Replacement for the SmartFox 2X client API's events: BaseEvent with its Params, the SFSEvent names, and the
 * listener delegate.
 */
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public string Type { get; private set; }
        public IDictionary<string, object> Params { get; private set; }

        public BaseEvent(string type, IDictionary<string, object> args)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }
    }

    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";                  // success:bool, errorMessage:string when it failed
        public const string CONNECTION_LOST = "connectionLost";         // reason:string
        public const string LOGIN = "login";                            // user:User, data:ISFSObject
        public const string LOGIN_ERROR = "loginError";                 // errorMessage:string, errorCode:short
        public const string ROOM_JOIN = "roomJoin";                     // room:Room
        public const string ROOM_JOIN_ERROR = "roomJoinError";          // errorMessage:string, errorCode:short
        public const string EXTENSION_RESPONSE = "extensionResponse";   // cmd:string, params:SFSObject, room:Room if any
        public const string ADMIN_MESSAGE = "adminMessage";             // sender:User, message:string
        public const string PLAYER_TO_SPECTATOR = "playerToSpectator";  // room:Room, user:User
        public const string SPECTATOR_TO_PLAYER = "spectatorToPlayer";  // room:Room, user:User, playerId:int

        public SFSEvent(string type, IDictionary<string, object> args) : base(type, args) { }
    }
}
