// Stand-in for the SmartFoxServer 2X client API: events and listeners (Sfs2X.Core).
using System.Collections;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary args)
        {
            Type = type;
            Params = args;
        }

        public string Type { get; private set; }
        public IDictionary Params { get; private set; }
    }

    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string SOCKET_ERROR = "socketError";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string USER_EXIT_ROOM = "userExitRoom";

        public SFSEvent(string type, IDictionary args) : base(type, args)
        {
        }
    }
}
