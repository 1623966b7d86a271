// Stand-in for the SmartFoxServer 2X client API: the requests (Sfs2X.Requests), each written as one SfsWire frame.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
    }

    public abstract class BaseRequest : IRequest
    {
        internal abstract ISFSObject ToFrame(SmartFox sfs);

        protected static SFSObject Frame(string kind)
        {
            var frame = new SFSObject();
            frame.PutUtfString("c", kind);
            return frame;
        }
    }

    public class LoginRequest : BaseRequest
    {
        private readonly string _userName;
        private readonly string _password;
        private readonly string _zoneName;
        private readonly ISFSObject _params;

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            _userName = userName;
            _password = password;
            _zoneName = zoneName;
            _params = parameters;
        }

        internal override ISFSObject ToFrame(SmartFox sfs)
        {
            var frame = Frame(SfsWire.Login);
            frame.PutUtfString("zone", _zoneName);
            frame.PutUtfString("user", _userName);
            frame.PutUtfString("pass", _password);
            frame.PutSFSObject("p", _params);
            return frame;
        }
    }

    public class ExtensionRequest : BaseRequest
    {
        private readonly string _cmd;
        private readonly ISFSObject _params;

        public ExtensionRequest(string cmd, ISFSObject parameters)
        {
            _cmd = cmd;
            _params = parameters;
        }

        internal override ISFSObject ToFrame(SmartFox sfs)
        {
            var frame = Frame(SfsWire.Ext);
            frame.PutUtfString("cmd", _cmd);
            frame.PutSFSObject("p", _params);
            return frame;
        }
    }

    /// <summary>
    /// id is a room id (int) or name (string). roomIdToLeave null leaves the last joined room;
    /// a negative one leaves none.
    /// </summary>
    public class JoinRoomRequest : BaseRequest
    {
        private readonly object _id;
        private readonly string _pass;
        private readonly int? _roomIdToLeave;
        private readonly bool _asSpectator;

        public JoinRoomRequest(object id) : this(id, null, null, false)
        {
        }

        public JoinRoomRequest(object id, string pass, int? roomIdToLeave, bool asSpect)
        {
            _id = id;
            _pass = pass;
            _roomIdToLeave = roomIdToLeave;
            _asSpectator = asSpect;
        }

        internal override ISFSObject ToFrame(SmartFox sfs)
        {
            var frame = Frame(SfsWire.Join);
            if (_id is string)
            {
                frame.PutUtfString("room", (string)_id);
            }
            else
            {
                // A Room object passed as id makes Convert.ToInt32 throw here, whereas
                // SmartFoxServer's JoinRoomRequest takes a Room as well as an id or a name.
                frame.PutInt("room", System.Convert.ToInt32(_id));
            }
            frame.PutUtfString("pass", _pass);
            var last = sfs.RoomManager.LastJoined;
            frame.PutInt("leave", _roomIdToLeave ?? (last != null ? last.Id : -1));
            frame.PutBool("spec", _asSpectator);
            return frame;
        }
    }

    /// <summary>A null room leaves the last joined room.</summary>
    public class LeaveRoomRequest : BaseRequest
    {
        private readonly Room _room;

        public LeaveRoomRequest(Room room)
        {
            _room = room;
        }

        internal override ISFSObject ToFrame(SmartFox sfs)
        {
            var frame = Frame(SfsWire.Leave);
            var room = _room ?? sfs.RoomManager.LastJoined;
            frame.PutInt("room", room != null ? room.Id : -1);
            return frame;
        }
    }
}
