// Stand-in for the game's servers: the SFS listener, the client sessions, message framing, logging and timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Thrift.Protocol;
using Thrift.Transport;

namespace GameServer
{
    /// <summary>One client connection: central (before a Greeting) or simulator (after one).</summary>
    internal class Session
    {
        private static int _next;

        public readonly int Id = Interlocked.Increment(ref _next);
        public readonly TcpClient Client;
        public readonly Stream Stream;
        public readonly object WriteLock = new object();
        public Account Account;
        public bool InLobby;
        public Table Table;
        public bool WaitBB;

        public Session(TcpClient client)
        {
            Client = client;
            Stream = client.GetStream();
        }
    }

    /// <summary>
    /// Every request, HTTP call and timer runs under one lock, so the game state needs no other locking.
    /// Timings are real seconds and may be changed before Start.
    /// </summary>
    public partial class Server
    {
        public static double HandPause = 1.0;
        public static double StreetPause = 0.5;
        public static double BotThinkMin = 0.3;
        public static double BotThinkMax = 0.8;
        public static double MoveSlack = 2;
        public static double ReconnectGrace = 60;

        private const int LobbyRoom = 1;
        private readonly object _sync = new object();
        private readonly List<Session> _clients = new List<Session>();
        private readonly Random _random = new Random();
        private readonly int _sfsPort;
        private readonly int _httpPort;
        private readonly string _dataDir;
        private TcpListener _listener;
        private volatile bool _running;

        public Server(int sfsPort, int httpPort, string dataDir)
        {
            _sfsPort = sfsPort;
            _httpPort = httpPort;
            _dataDir = Path.GetFullPath(dataDir ?? FindDataDir());
        }

        /// <summary>The repo's data/ folder, found upward from the current directory or the program's folder.</summary>
        public static string FindDataDir()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "Game.sln")))
                        return Path.Combine(dir.FullName, "data");
                }
            }
            return Path.GetFullPath("data");
        }

        public void Start()
        {
            _catalogue = new Catalogue(_dataDir);
            Setup();
            _listener = new TcpListener(IPAddress.Loopback, _sfsPort);
            _listener.Start();
            _running = true;
            StartHttp();
            new Thread(Accept) { IsBackground = true, Name = "server sfs" }.Start();
            Log("SFS on 127.0.0.1:" + _sfsPort + ", HTTP on 127.0.0.1:" + _httpPort + ", data " + _dataDir);
        }

        public void Stop()
        {
            _running = false;
            _listener.Stop();
            StopHttp();
            DropConnections();
        }

        /// <summary>Closes every client connection, as a dropped network would.</summary>
        public void DropConnections()
        {
            lock (_sync)
            {
                foreach (var s in _clients.ToArray())
                    s.Client.Close();
            }
        }

        private void Accept()
        {
            while (_running)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var session = new Session(client);
                lock (_sync)
                    _clients.Add(session);
                new Thread(() => Run(session)) { IsBackground = true, Name = "server session " + session.Id }.Start();
            }
        }

        private void Run(Session s)
        {
            try
            {
                ISFSObject frame;
                while ((frame = SfsWire.ReadFrame(s.Stream)) != null)
                {
                    lock (_sync)
                        Guard(() => Handle(s, frame));
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                // the client went away
            }
            lock (_sync)
            {
                _clients.Remove(s);
                Guard(() => Disconnected(s));
            }
            s.Client.Close();
        }

        private void Handle(Session s, ISFSObject frame)
        {
            var p = frame.GetSFSObject("p");
            switch (frame.GetUtfString("c"))
            {
                case SfsWire.Login:
                    OnLogin(s, Decode(p));
                    break;
                case SfsWire.Ext:
                    OnExtension(s, Decode(p));
                    break;
                case SfsWire.Join:
                    string name = frame.GetUtfString("room");
                    int id = name != null ? RoomId(name) : frame.GetInt("room");
                    Log(s, "<- join room " + (name ?? id.ToString()) + (frame.GetBool("spec") ? " as spectator" : ""));
                    Join(s, id, frame.GetInt("leave"));
                    break;
                case SfsWire.Leave:
                    Log(s, "<- leave room " + frame.GetInt("room"));
                    LeaveRoom(s, frame.GetInt("room"));
                    break;
            }
        }

        private void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Log("error: " + ex);
            }
        }

        /// <summary>Runs the action under the lock after a delay, unless the server has stopped.</summary>
        internal void After(double seconds, Action action)
        {
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ =>
            {
                if (!_running)
                    return;
                lock (_sync)
                    Guard(action);
            });
        }

        internal static void Log(string line)
        {
            Console.WriteLine("[server] " + line);
        }

        private static void Log(Session s, string line)
        {
            Log("#" + s.Id + " " + line);
        }

        /// <summary>A message as {t: class name, b: Thrift binary bytes}.</summary>
        private static ISFSObject Wrap(TBase msg)
        {
            var buffer = new TMemoryBuffer();
            msg.Write(new TBinaryProtocol(buffer));
            var obj = new SFSObject();
            obj.PutUtfString("t", msg.GetType().Name);
            obj.PutByteArray("b", new ByteArray(buffer.GetBuffer()));
            return obj;
        }

        /// <summary>The Net.Protocol message named by "t", or null for an unknown name.</summary>
        private static TBase Decode(ISFSObject obj)
        {
            var type = obj == null ? null : typeof(Net.Protocol.Move).Assembly.GetType("Net.Protocol." + obj.GetUtfString("t"));
            if (type == null || !typeof(TBase).IsAssignableFrom(type) || obj.GetByteArray("b") == null)
                return null;
            var msg = (TBase)Activator.CreateInstance(type);
            msg.Read(new TBinaryProtocol(new TMemoryBuffer(obj.GetByteArray("b").Bytes)));
            return msg;
        }

        /// <summary>A message for the log: its set fields, lists spelled out.</summary>
        private static string Describe(object o)
        {
            if (o is IList list)
                return "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]";
            if (!(o is TBase))
                return o == null ? "null" : o.ToString();
            var isset = o.GetType().GetField("__isset").GetValue(o);
            var parts = new List<string>();
            foreach (var field in isset.GetType().GetFields())
            {
                var prop = o.GetType().GetProperty(char.ToUpperInvariant(field.Name[0]) + field.Name.Substring(1));
                if (prop != null && (bool)field.GetValue(isset))
                    parts.Add(prop.Name + ": " + Describe(prop.GetValue(o)));
            }
            return o.GetType().Name + "(" + string.Join(", ", parts) + ")";
        }

        internal void Send(Session s, TBase msg)
        {
            if (s == null)
                return;
            var evt = SfsWire.Event(SFSEvent.EXTENSION_RESPONSE);
            evt.PutUtfString("cmd", msg.GetType().Name);
            evt.PutSFSObject("params", Wrap(msg));
            Log(s, "-> " + Describe(msg));
            Write(s, evt);
        }

        private void Write(Session s, ISFSObject evt)
        {
            try
            {
                lock (s.WriteLock)
                    SfsWire.WriteFrame(s.Stream, evt);
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                s.Client.Close();
            }
        }

        private void RoomEvent(Session s, string type, int room)
        {
            var evt = SfsWire.Event(type);
            evt.PutSFSObject("room", Room(room));
            Log(s, "-> " + type + " " + RoomName(room));
            Write(s, evt);
        }

        private ISFSObject Room(int id)
        {
            return SfsWire.Room(id, RoomName(id), id != LobbyRoom);
        }

        private string RoomName(int id)
        {
            var table = _tables.Find(t => t.RoomId == id);
            return table != null ? table.Id.ToString() : id == LobbyRoom ? "lobby" : "?";
        }

        private int RoomId(string name)
        {
            var table = _tables.Find(t => t.Id.ToString() == name);
            return table != null ? table.RoomId : name == "lobby" ? LobbyRoom : -1;
        }

        /// <summary>Joins the lobby or a table room, leaving the room named by leave first.</summary>
        private void Join(Session s, int id, int leave)
        {
            var table = _tables.Find(t => t.RoomId == id);
            if (s.Account == null || (id != LobbyRoom && table == null))
            {
                var evt = SfsWire.Event(SFSEvent.ROOM_JOIN_ERROR);
                evt.PutUtfString("errorMessage", "No room " + id);
                evt.PutInt("errorCode", 19);
                Log(s, "-> roomJoinError " + id);
                Write(s, evt);
                return;
            }
            if (leave > 0 && leave != id)
                LeaveRoom(s, leave);
            if (table == null)
            {
                s.InLobby = true;
                RoomEvent(s, SFSEvent.ROOM_JOIN, id);
                return;
            }
            if (s.Table != null && s.Table != table)
                LeaveRoom(s, s.Table.RoomId);
            s.Table = table;
            if (!table.Members.Contains(s))
                table.Members.Add(s);
            RoomEvent(s, SFSEvent.ROOM_JOIN, id);
            table.Joined(s);
        }

        /// <summary>Leaving a table room also stands the player up.</summary>
        private void LeaveRoom(Session s, int id)
        {
            if (id == LobbyRoom && s.InLobby)
            {
                s.InLobby = false;
                RoomEvent(s, SFSEvent.USER_EXIT_ROOM, id);
            }
            else if (s.Table != null && s.Table.RoomId == id)
            {
                var table = s.Table;
                if (s.Account != null && s.Account.Seat != null && s.Account.Seat.Table == table)
                    table.StandUp(s.Account.Seat, true);
                table.Members.Remove(s);
                s.Table = null;
                RoomEvent(s, SFSEvent.USER_EXIT_ROOM, id);
            }
        }

        private void Disconnected(Session s)
        {
            var account = s.Account;
            if (account == null)
                return;
            s.Account = null;
            if (s.Table != null)
                s.Table.Members.Remove(s);
            if (account.Seat != null && account.Seat.Session == s)
                account.Seat.Table.Away(account.Seat);
        }
    }
}
