using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UNet.Core;
using Xunit;

namespace Tests
{
    /// <summary>
    /// UNetClient and MsgCenter are static, so every socket case runs in this one class, in turn,
    /// over a real loopback connection. The local codes 402-405 are registered once; each frame
    /// case uses codes of its own, since RegHandler throws on a second registration.
    /// </summary>
    [Collection("UNetClient")]
    public class UNetCoreTests : IDisposable
    {
        private static readonly List<Tuple<short, byte[]>> Seen = new List<Tuple<short, byte[]>>();

        static UNetCoreTests()
        {
            foreach (short code in new short[] { 402, 403, 404, 405 })
            {
                var c = code;
                MsgCenter.RegHandler(c, data => Seen.Add(Tuple.Create(c, data)));
            }
        }

        private readonly TcpListener _listener;
        private Socket _peer;

        public UNetCoreTests()
        {
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            Drain();
            Seen.Clear();
        }

        private int Port => ((IPEndPoint) _listener.LocalEndpoint).Port;

        private static void Drain()
        {
            for (var i = 0; i < 1000; i++)
            {
                MsgCenter.HandleMsgs();
            }
        }

        /// <summary>Polls the message queue as the game does, until a message with the code arrives.</summary>
        private static byte[] WaitFor(short code)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < 5000)
            {
                MsgCenter.HandleMsgs();
                var hit = Seen.FirstOrDefault(s => s.Item1 == code);
                if (hit != null)
                {
                    Seen.Remove(hit);
                    return hit.Item2 ?? new byte[0];
                }

                Thread.Sleep(5);
            }

            throw new TimeoutException("no message " + code);
        }

        private void Connect()
        {
            UNetClient.Connect("127.0.0.1", Port);
            _peer = _listener.AcceptSocket();
            WaitFor(402);
        }

        private static byte[] Frame(short code, params byte[] payload)
        {
            return (payload.Length + 2).IntToByteArray().Concat(code.ShortToByteArray()).Concat(payload).ToArray();
        }

        private static void Register(short code)
        {
            MsgCenter.RegHandler(code, data => Seen.Add(Tuple.Create(code, data)));
        }

        [Fact]
        public void ConnectGives402AndRefusedConnectGives403()
        {
            Connect();
            Assert.True(UNetClient.Connected);
            Disconnect();

            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            var port = ((IPEndPoint) closed.LocalEndpoint).Port;
            closed.Stop();
            UNetClient.Connect("127.0.0.1", port);
            WaitFor(403);
        }

        [Fact]
        public void FramesReachTheirHandlersWhateverTheWrites()
        {
            Register(7001);
            Register(7002);
            Register(7003);
            Connect();

            // One frame split over three writes, cut inside the size and inside the code.
            var split = Frame(7001, 0xAA, 0xBB, 0xCC);
            _peer.Send(split.Take(2).ToArray());
            Thread.Sleep(50);
            _peer.Send(split.Skip(2).Take(3).ToArray());
            Thread.Sleep(50);
            _peer.Send(split.Skip(5).ToArray());
            Assert.Equal(new byte[] { 0xAA, 0xBB, 0xCC }, WaitFor(7001));

            // Two frames in one write, the second of size 2 with an empty payload.
            _peer.Send(Frame(7002, 1, 2).Concat(Frame(7003)).ToArray());
            Assert.Equal(new byte[] { 1, 2 }, WaitFor(7002));
            Assert.Empty(WaitFor(7003));
        }

        [Fact]
        public void FrameSizeBelowTwoGives405()
        {
            Connect();
            _peer.Send(new byte[] { 0, 0, 0, 1, 0 });
            WaitFor(405);
        }

        [Fact]
        public void PeerClosingGives405()
        {
            Connect();
            _peer.Close();
            WaitFor(405);
        }

        [Fact]
        public void SendDeliversItsBytesToThePeer()
        {
            Connect();
            var bytes = Frame(7010, 9, 8, 7);
            UNetClient.Send(bytes);
            var got = new byte[bytes.Length];
            var read = 0;
            _peer.ReceiveTimeout = 5000;
            while (read < got.Length)
            {
                read += _peer.Receive(got, read, got.Length - read, SocketFlags.None);
            }

            Assert.Equal(bytes, got);
        }

        /// <summary>
        /// Closes and waits for the receive thread's 405, so that its own closing can't reach the
        /// socket of the next connect.
        /// </summary>
        private static void Disconnect()
        {
            UNetClient.Close();
            try
            {
                WaitFor(405);
            }
            catch (TimeoutException)
            {
            }
        }

        public void Dispose()
        {
            Disconnect();
            _peer?.Close();
            _listener.Stop();
        }
    }
}
