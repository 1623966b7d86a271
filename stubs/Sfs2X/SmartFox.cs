// Stand-in for the SmartFoxServer 2X client API: the SmartFox client, over a TCP connection speaking SfsWire.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Managers;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    /// <summary>
    /// A background thread connects and reads frames into a queue; ProcessEvents, called on the main
    /// thread, updates the room list and calls the listeners, in order.
    /// </summary>
    public class SmartFox
    {
        private readonly object _lock = new object();
        private readonly object _writeLock = new object();
        private readonly Queue<ISFSObject> _queue = new Queue<ISFSObject>();
        private readonly Dictionary<string, EventListenerDelegate> _listeners = new Dictionary<string, EventListenerDelegate>();
        private TcpClient _client;
        private NetworkStream _stream;

        public SmartFox()
        {
            RoomManager = new SFSRoomManager();
        }

        /// <summary>
        /// Stored but never read here, so the stub always connects over a plain TCP socket; in the
        /// real client this setting governs falling back to the BlueBox HTTP tunnel.
        /// </summary>
        public bool UseBlueBox { get; set; }
        public SFSRoomManager RoomManager { get; private set; }

        public bool IsConnected
        {
            get
            {
                lock (_lock)
                {
                    return _stream != null;
                }
            }
        }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            _listeners.TryGetValue(eventType, out current);
            _listeners[eventType] = current + listener;
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate current;
            if (_listeners.TryGetValue(eventType, out current))
            {
                _listeners[eventType] = current - listener;
            }
        }

        public void RemoveAllEventListeners()
        {
            _listeners.Clear();
        }

        /// <summary>Raises CONNECTION (success, errorMessage) once the attempt ends.</summary>
        public void Connect(string host, int port)
        {
            var client = new TcpClient();
            lock (_lock)
            {
                if (_client != null)
                {
                    throw new InvalidOperationException("Already connected or connecting");
                }
                _client = client;
            }
            var thread = new Thread(() => Run(client, host, port));
            thread.IsBackground = true;
            thread.Name = "Sfs2X " + host + ":" + port;
            thread.Start();
        }

        /// <summary>Closes the connection; CONNECTION_LOST follows with reason "manual".</summary>
        public void Disconnect()
        {
            Close(CurrentClient(), "manual");
        }

        public void KillConnection()
        {
            Close(CurrentClient(), "unknown");
        }

        public void Send(IRequest request)
        {
            var frame = ((BaseRequest)request).ToFrame(this);
            TcpClient client;
            NetworkStream stream;
            lock (_lock)
            {
                client = _client;
                stream = _stream;
            }
            if (stream == null)
            {
                return;
            }
            try
            {
                lock (_writeLock)
                {
                    SfsWire.WriteFrame(stream, frame);
                }
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is ObjectDisposedException)
            {
                Close(client, "unknown");
            }
        }

        public Room GetRoomByName(string name)
        {
            return RoomManager.GetRoomByName(name);
        }

        /// <summary>Dispatches the events queued so far; those raised meanwhile wait for the next call.</summary>
        public void ProcessEvents()
        {
            // The stub queues every event until this is called and then runs the listeners on the
            // calling thread; the real client works this way only in its thread-safe mode, and
            // otherwise calls listeners from its network thread.
            int count;
            lock (_lock)
            {
                count = _queue.Count;
            }
            for (int n = 0; n < count; n++)
            {
                ISFSObject frame;
                lock (_lock)
                {
                    if (_queue.Count == 0)
                    {
                        return;
                    }
                    frame = _queue.Dequeue();
                }
                Dispatch(frame);
            }
        }

        private void Dispatch(ISFSObject frame)
        {
            var values = ((SFSObject)frame).Values;
            string type = frame.GetUtfString("e");
            var args = new Hashtable();
            SFSRoom room = null;
            foreach (var kv in values)
            {
                if (kv.Key == "e")
                {
                    continue;
                }
                if (kv.Key == "rooms")
                {
                    foreach (var listed in ((SFSObject)kv.Value).Values.Values)
                    {
                        RoomManager.Register((ISFSObject)listed);
                    }
                    continue;
                }
                if (kv.Key == "room" && kv.Value is ISFSObject)
                {
                    room = RoomManager.Register((ISFSObject)kv.Value);
                    args["room"] = room;
                    continue;
                }
                args[kv.Key] = kv.Value;
            }
            if (room != null && (type == SFSEvent.ROOM_JOIN || type == SFSEvent.USER_EXIT_ROOM))
            {
                RoomManager.SetJoined(room, type == SFSEvent.ROOM_JOIN);
            }

            EventListenerDelegate listeners;
            if (type != null && _listeners.TryGetValue(type, out listeners) && listeners != null)
            {
                listeners(new SFSEvent(type, args));
            }
        }

        private TcpClient CurrentClient()
        {
            lock (_lock)
            {
                return _client;
            }
        }

        private void Run(TcpClient client, string host, int port)
        {
            NetworkStream stream;
            try
            {
                client.Connect(host, port);
                stream = client.GetStream();
            }
            catch (Exception ex)
            {
                lock (_lock)
                {
                    if (_client != client)
                    {
                        return;
                    }
                    _client = null;
                }
                client.Close();
                var failed = SfsWire.Event(SFSEvent.CONNECTION);
                failed.PutBool("success", false);
                failed.PutUtfString("errorMessage", ex.Message);
                Enqueue(null, failed);
                return;
            }

            var connected = SfsWire.Event(SFSEvent.CONNECTION);
            connected.PutBool("success", true);
            lock (_lock)
            {
                if (_client != client)
                {
                    client.Close();
                    return;
                }
                _stream = stream;
                _queue.Enqueue(connected);
            }

            try
            {
                ISFSObject frame;
                while ((frame = SfsWire.ReadFrame(stream)) != null)
                {
                    Enqueue(client, frame);
                }
            }
            catch (Exception)
            {
                // the socket was closed or sent garbage: either way the connection is lost
            }
            Close(client, "unknown");
        }

        /// <summary>Queues a frame unless it belongs to a connection that has since closed (client null: always).</summary>
        private void Enqueue(TcpClient client, ISFSObject frame)
        {
            lock (_lock)
            {
                if (client == null || _client == client)
                {
                    _queue.Enqueue(frame);
                }
            }
        }

        private void Close(TcpClient client, string reason)
        {
            if (client == null)
            {
                return;
            }
            bool wasConnected;
            lock (_lock)
            {
                if (_client != client)
                {
                    return;
                }
                wasConnected = _stream != null;
                _client = null;
                _stream = null;
                if (wasConnected)
                {
                    var lost = SfsWire.Event(SFSEvent.CONNECTION_LOST);
                    lost.PutUtfString("reason", reason);
                    _queue.Enqueue(lost);
                }
            }
            client.Close();
        }
    }
}
