// Stand-in for the SmartFoxServer 2X client API: rooms and the room list (Sfs2X.Entities).
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities
{
    public interface Room
    {
        int Id { get; }
        string Name { get; }
        bool IsGame { get; }
        bool IsJoined { get; }
    }

    public class SFSRoom : Room
    {
        internal SFSRoom(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }
        public string Name { get; internal set; }
        public bool IsGame { get; internal set; }
        public bool IsJoined { get; internal set; }

        public override string ToString()
        {
            return "[Room: " + Name + ", Id: " + Id + "]";
        }
    }
}

namespace Sfs2X.Entities.Managers
{
    /// <summary>The rooms the server has told about, by id, and which of them the user is in.</summary>
    public class SFSRoomManager
    {
        private readonly Dictionary<int, SFSRoom> _rooms = new Dictionary<int, SFSRoom>();

        internal SFSRoom LastJoined { get; private set; }

        public Room GetRoomByName(string name)
        {
            foreach (var room in _rooms.Values)
            {
                if (room.Name == name)
                {
                    return room;
                }
            }
            return null;
        }

        public List<Room> GetJoinedRooms()
        {
            var result = new List<Room>();
            foreach (var room in _rooms.Values)
            {
                if (room.IsJoined)
                {
                    result.Add(room);
                }
            }
            return result;
        }

        /// <summary>Adds or updates a room sent as {id, name, isGame}.</summary>
        internal SFSRoom Register(ISFSObject data)
        {
            int id = data.GetInt("id");
            SFSRoom room;
            if (!_rooms.TryGetValue(id, out room))
            {
                room = new SFSRoom(id);
                _rooms[id] = room;
            }
            room.Name = data.GetUtfString("name");
            room.IsGame = data.GetBool("isGame");
            return room;
        }

        internal void SetJoined(SFSRoom room, bool joined)
        {
            room.IsJoined = joined;
            if (joined)
            {
                LastJoined = room;
            }
            else if (LastJoined == room)
            {
                LastJoined = null;
                foreach (var other in _rooms.Values)
                {
                    if (other.IsJoined)
                    {
                        LastJoined = other;
                    }
                }
            }
        }
    }
}
