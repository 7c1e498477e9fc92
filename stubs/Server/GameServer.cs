// Stand-in for the game server (not the real server's rules): TCP on 127.0.0.1 speaking
// UNetCore's frames both ways (int32 big-endian size = 2 + payload length, int16 big-endian code,
// payload). Each request is handed to the Handlers under the world's lock; every logged-in
// session gets the keep-alive push (830) every few seconds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.Game.Message;
using Assets.Game.Util;
using UNet.Core;

namespace ServerStub
{
    public class GameSession
    {
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly object _sendLock = new object();

        /// <summary>
        /// Set by a LoginRQ that the server took (a new account or a character's login).
        /// </summary>
        public Account Account;

        public bool Closed { get; private set; }

        /// <summary>
        /// The ErrorRp texts sent on this connection, for a look from a test.
        /// </summary>
        public readonly List<string> Errors = new List<string>();

        public readonly string Remote;

        public GameSession(TcpClient client)
        {
            _client = client;
            _stream = client.GetStream();
            Remote = client.Client.RemoteEndPoint.ToString();
        }

        /// <summary>
        /// One frame: size, code, payload. False at the end of the stream.
        /// </summary>
        public bool Read(out short code, out byte[] payload)
        {
            code = 0;
            payload = null;
            var size = ReadExactly(4);
            if (size == null)
            {
                return false;
            }
            var frameSize = size.ByteArrayToInt();
            if (frameSize < 2)
            {
                throw new InvalidDataException("invalid message size:" + frameSize);
            }
            var codeBytes = ReadExactly(2);
            payload = ReadExactly(frameSize - 2);
            if (codeBytes == null || payload == null)
            {
                return false;
            }
            code = codeBytes.ByteArrayToShort();
            return true;
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = _stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }

        /// <summary>
        /// Sends a reply the way the client's Request.Send frames its own messages.
        /// </summary>
        public void Send(short code, Response rp)
        {
            var bytes = SerializerHelper.Serialize(rp);
            var frame = (bytes.Length + 2).IntToByteArray().Concat(code.ShortToByteArray()).Concat(bytes).ToArray();
            lock (_sendLock)
            {
                if (Closed)
                {
                    return;
                }
                try
                {
                    _stream.Write(frame, 0, frame.Length);
                }
                catch (Exception e)
                {
                    Console.WriteLine("game: send to {0} failed: {1}", Remote, e.Message);
                    Close();
                }
            }
        }

        public void Close()
        {
            Closed = true;
            _client.Close();
        }
    }

    public class GameServer
    {
        private readonly World _world;
        private readonly Handlers _handlers;
        private readonly List<GameSession> _sessions = new List<GameSession>();
        private TcpListener _listener;
        private Thread _thread;
        private Timer _heartbeat;

        public int Port { get; private set; }

        public GameServer(World world)
        {
            _world = world;
            _handlers = new Handlers(world);
        }

        public void Start(int port)
        {
            SerializerHelper.Debug = o => Console.WriteLine("game: cannot read " + o);
            _listener = new TcpListener(IPAddress.Parse(Settings.Address), port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _thread = new Thread(Accept) { IsBackground = true, Name = "game" };
            _thread.Start();
            var period = _world.Settings.Heartbeat * 1000;
            _heartbeat = new Timer(_ => Heartbeat(), null, period, period);
        }

        public void Stop()
        {
            _heartbeat.Dispose();
            _listener.Stop();
            lock (_world.Lock)
            {
                foreach (var session in _sessions.ToList())
                {
                    session.Close();
                }
            }
        }

        private void Accept()
        {
            while (true)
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
                client.NoDelay = true;
                var session = new GameSession(client);
                lock (_world.Lock)
                {
                    _sessions.Add(session);
                }
                Console.WriteLine("game: {0} connected", session.Remote);
                new Thread(() => Serve(session)) { IsBackground = true, Name = "game " + session.Remote }.Start();
            }
        }

        private void Serve(GameSession session)
        {
            try
            {
                short code;
                byte[] payload;
                while (session.Read(out code, out payload))
                {
                    lock (_world.Lock)
                    {
                        _handlers.Handle(session, code, payload);
                    }
                }
            }
            catch (Exception e)
            {
                if (!session.Closed)
                {
                    Console.WriteLine("game: {0}: {1}", session.Remote, e.Message);
                }
            }
            lock (_world.Lock)
            {
                _sessions.Remove(session);
                if (session.Account != null && session.Account.Session == session)
                {
                    session.Account.Session = null;
                }
                session.Close();
            }
            Console.WriteLine("game: {0} disconnected", session.Remote);
        }

        /// <summary>
        /// The keep-alive: MRP (830) to each session that has logged in; the client answers MRQ
        /// (831) and keeps the connection for another 65 s.
        /// </summary>
        private void Heartbeat()
        {
            lock (_world.Lock)
            {
                foreach (var session in _sessions.Where(s => s.Account != null).ToList())
                {
                    session.Send(830, new MRP { H = true });
                }
            }
        }
    }
}
