// Stand-in for the SmartFoxServer 2X client API: the wire format shared by the client and the stand-in server (own design, not SFS's).
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
    /// <summary>
    /// A frame is a 4-byte big-endian length, then an SFSObject: an int count, then per entry the key
    /// (BinaryWriter string), a type byte and the value.
    /// Client to server: "c" = Login {zone, user, pass, p}, Ext {cmd, p}, Join {room (int id or
    /// string name), pass, leave (room id, -1 for none), spec}, Leave {room (id, -1 for none)}.
    /// Server to client: "e" = an SFSEvent type, the other keys become the event's Params. "room"
    /// (see Room) becomes an SFSRoom; "rooms" (see AddRoom) fills the room list and is not a param.
    /// ROOM_JOIN marks its room joined, USER_EXIT_ROOM marks it left.
    /// </summary>
    public static class SfsWire
    {
        public const string Login = "login";
        public const string Ext = "ext";
        public const string Join = "join";
        public const string Leave = "leave";

        private const int MaxFrame = 64 * 1024 * 1024;
        private const byte TNull = 0;
        private const byte TBool = 1;
        private const byte TInt = 2;
        private const byte TUtf = 3;
        private const byte TBytes = 4;
        private const byte TObject = 5;

        public static ISFSObject Event(string type)
        {
            var evt = new SFSObject();
            evt.PutUtfString("e", type);
            return evt;
        }

        public static ISFSObject Room(int id, string name, bool isGame)
        {
            var room = new SFSObject();
            room.PutInt("id", id);
            room.PutUtfString("name", name);
            room.PutBool("isGame", isGame);
            return room;
        }

        /// <summary>Adds a room (from Room) to the event's room list.</summary>
        public static void AddRoom(ISFSObject evt, ISFSObject room)
        {
            var rooms = evt.GetSFSObject("rooms");
            if (rooms == null)
            {
                rooms = new SFSObject();
                evt.PutSFSObject("rooms", rooms);
            }
            rooms.PutSFSObject(room.GetInt("id").ToString(), room);
        }

        public static void WriteFrame(Stream stream, ISFSObject obj)
        {
            var body = new MemoryStream();
            using (var writer = new BinaryWriter(body, Encoding.UTF8, true))
            {
                WriteObject(writer, (SFSObject)obj);
            }
            var frame = new byte[4 + body.Length];
            BinaryPrimitives.WriteInt32BigEndian(frame, (int)body.Length);
            body.Position = 0;
            body.Read(frame, 4, (int)body.Length);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>The next frame, or null when the stream ends between frames.</summary>
        public static ISFSObject ReadFrame(Stream stream)
        {
            var head = new byte[4];
            if (!Fill(stream, head))
            {
                return null;
            }
            int length = BinaryPrimitives.ReadInt32BigEndian(head);
            if (length < 0 || length > MaxFrame)
            {
                throw new IOException("Bad frame length " + length);
            }
            var body = new byte[length];
            if (!Fill(stream, body))
            {
                throw new EndOfStreamException("Stream ended inside a frame");
            }
            using (var reader = new BinaryReader(new MemoryStream(body), Encoding.UTF8))
            {
                return ReadObject(reader);
            }
        }

        /// <summary>False when the stream ends before the first byte.</summary>
        private static bool Fill(Stream stream, byte[] buf)
        {
            int got = 0;
            while (got < buf.Length)
            {
                int n = stream.Read(buf, got, buf.Length - got);
                if (n <= 0)
                {
                    if (got == 0)
                    {
                        return false;
                    }
                    throw new EndOfStreamException("Stream ended inside a frame");
                }
                got += n;
            }
            return true;
        }

        private static void WriteObject(BinaryWriter writer, SFSObject obj)
        {
            writer.Write(obj.Values.Count);
            foreach (var kv in obj.Values)
            {
                writer.Write(kv.Key);
                switch (kv.Value)
                {
                    case null:
                        writer.Write(TNull);
                        break;
                    case bool b:
                        writer.Write(TBool);
                        writer.Write(b);
                        break;
                    case int i:
                        writer.Write(TInt);
                        writer.Write(i);
                        break;
                    case string s:
                        writer.Write(TUtf);
                        writer.Write(s);
                        break;
                    case ByteArray a:
                        writer.Write(TBytes);
                        writer.Write(a.Bytes.Length);
                        writer.Write(a.Bytes);
                        break;
                    case SFSObject o:
                        writer.Write(TObject);
                        WriteObject(writer, o);
                        break;
                    default:
                        throw new ArgumentException("Cannot encode " + kv.Value.GetType().Name + " under " + kv.Key);
                }
            }
        }

        private static SFSObject ReadObject(BinaryReader reader)
        {
            var obj = new SFSObject();
            int count = reader.ReadInt32();
            for (int n = 0; n < count; n++)
            {
                string key = reader.ReadString();
                byte type = reader.ReadByte();
                switch (type)
                {
                    case TNull:
                        obj.Values[key] = null;
                        break;
                    case TBool:
                        obj.Values[key] = reader.ReadBoolean();
                        break;
                    case TInt:
                        obj.Values[key] = reader.ReadInt32();
                        break;
                    case TUtf:
                        obj.Values[key] = reader.ReadString();
                        break;
                    case TBytes:
                        int length = reader.ReadInt32();
                        byte[] bytes = reader.ReadBytes(length);
                        if (bytes.Length != length)
                        {
                            throw new EndOfStreamException("Byte array cut short under " + key);
                        }
                        obj.Values[key] = new ByteArray(bytes);
                        break;
                    case TObject:
                        obj.Values[key] = ReadObject(reader);
                        break;
                    default:
                        throw new IOException("Unknown value type " + type + " under " + key);
                }
            }
            return obj;
        }
    }
}
