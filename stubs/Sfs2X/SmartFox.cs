/*
 * Replacement for the SmartFox 2X client (Sfs2X.SmartFox). It connects over TCP to the game server stand-in
 * (stubs/GameServer) and speaks our own line format (Sfs2X.Util.Wire): a request is an SFSObject naming itself in
 * "_r", a server message an SFSObject naming its event in "_e" beside the event's params. A reader thread queues what
 * arrives; ProcessEvents(), called once a frame, hands the queued events to the listeners on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox
    {
        readonly Dictionary<string, EventListenerDelegate> _listeners = new Dictionary<string, EventListenerDelegate>();
        readonly Queue<SFSObject> _queue = new Queue<SFSObject>();
        TcpClient _tcp;
        volatile StreamWriter _writer;

        public SmartFox() { }

        public bool IsConnected { get { return _writer != null; } }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            EventListenerDelegate d;
            _listeners.TryGetValue(eventType, out d);
            _listeners[eventType] = d + listener;
        }

        public void Connect(string host, int port)
        {
            if (_tcp != null) return;
            var tcp = _tcp = new TcpClient();
            new Thread(() => Run(tcp, host, port)) { IsBackground = true, Name = "Sfs2X" }.Start();
        }

        public void Send(IRequest request)
        {
            var w = _writer;
            if (w == null) return;
            var line = Wire.Write(request.Message);
            try { lock (w) w.WriteLine(line); }
            catch (IOException) { }            // the reader thread reports the lost connection
            catch (ObjectDisposedException) { }
        }

        public void ProcessEvents()
        {
            SFSObject[] batch;
            lock (_queue)
            {
                batch = _queue.ToArray();
                _queue.Clear();
            }
            foreach (var msg in batch) Dispatch(msg);
        }

        void Run(TcpClient tcp, string host, int port)
        {
            try
            {
                tcp.Connect(host, port);
            }
            catch (Exception e)
            {
                _tcp = null;
                Enqueue(SFSEvent.CONNECTION, o => { o.PutBool("success", false); o.PutUtfString("errorMessage", e.Message); });
                return;
            }
            var stream = tcp.GetStream();
            _writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            Enqueue(SFSEvent.CONNECTION, o => o.PutBool("success", true));
            try
            {
                var reader = new StreamReader(stream, Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                    lock (_queue) _queue.Enqueue(Wire.Read(line));
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            _writer = null;
            _tcp = null;
            tcp.Close();
            // The reason is always "unknown" in this stub, whereas the real client reports why the
            // connection ended, such as an idle timeout, a kick or a ban.
            Enqueue(SFSEvent.CONNECTION_LOST, o => o.PutUtfString("reason", "unknown"));
        }

        void Enqueue(string type, Action<SFSObject> fill)
        {
            var msg = new SFSObject();
            msg.PutUtfString("_e", type);
            fill(msg);
            lock (_queue) _queue.Enqueue(msg);
        }

        void Dispatch(SFSObject msg)
        {
            var type = msg.GetUtfString("_e");
            var args = new Dictionary<string, object>();
            foreach (var p in msg.Data)
            {
                if (p.Key == "_e") continue;
                if (p.Key == "user" || p.Key == "sender") args[p.Key] = new SFSUser((ISFSObject)p.Value);
                else if (p.Key == "room") args[p.Key] = new SFSRoom((ISFSObject)p.Value);
                else args[p.Key] = p.Value;
            }
            EventListenerDelegate d;
            if (_listeners.TryGetValue(type, out d) && d != null) d(new SFSEvent(type, args));
        }
    }
}
