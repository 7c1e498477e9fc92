/*
 * Keeps a single TCP connection in static state. Connect opens it asynchronously; on success it
 * starts a dedicated receive thread and posts code 402, and on failure it posts 403. Send writes
 * asynchronously and posts 404 when not connected or when the write fails. The receive thread
 * feeds raw bytes to ReadFrom, which rebuilds frames. Each frame is a 4-byte big-endian size
 * covering the code and payload, then a 2-byte code, then the payload. Each complete frame is
 * posted to MsgCenter under its own code, and code 405 marks a lost connection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace UNet.Core
{
    public static class UNetClient
    {
        private static Socket _mSocket;
        private static Thread _revThread;
        public static DebugDelegate DebugInfo;

        /// <summary>
        /// Parser state shared across reads: _pos counts the bytes of the current frame consumed so
        /// far, header included, and _size is the payload length.
        /// </summary>
        private static byte[] _codeBuff, _sizeBuff, _dataBuff;
        private static int _pos;
        private static short _code;
        private static int _size;

        /// <summary>
        /// _mSocket is null until Connect has run.
        /// </summary>
        public static bool Connected => _mSocket.Connected;

        public static void Connect(string addr, int port)
        {
            _mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _mSocket.BeginConnect(addr, port, ar =>
            {
                try
                {
                    _mSocket.EndConnect(ar);
                }
                catch (Exception e)
                {
                    // EndConnect throws when the connection fails.
                    MsgCenter.Notify(403);
                    DebugInfo?.Invoke(e.Message);
                    return;
                }

                if (Connected)
                {
                    // Only one reader may use the shared parser state, so any previous receive
                    // thread is stopped first.
                    if (_revThread != null)
                    {
                        _revThread.Abort();
                        _revThread = null;
                    }

                    // Clears any partial frame left over from an earlier connection.
                    Reset();
                    _revThread = new Thread(Receive);
                    _revThread.Start();
                    DebugInfo?.Invoke("recv thread started...");
                    MsgCenter.Notify(402);
                }
                else
                {
                    MsgCenter.Notify(403);
                }
            }, null);
        }

        public static void Send(byte[] data)
        {
            if (!Connected)
            {
                MsgCenter.Notify(404);
                return;
            }

            _mSocket.BeginSend(data, 0, data.Length, SocketFlags.None, ar =>
            {
                try
                {
                    _mSocket.EndSend(ar);
                }
                catch (Exception e)
                {
                    DebugInfo?.Invoke(e.Message);
                    MsgCenter.Notify(404);
                    Close();
                }
            }, null);
        }

        private static void Receive()
        {
            try
            {
                while (Connected)
                {
                    if (_mSocket.Available == 0)
                    {
                        // A socket that reports readable while having no bytes available means the
                        // peer has closed the connection.
                        if (_mSocket.Poll(0, SelectMode.SelectRead) && _mSocket.Available == 0)
                        {
                            MsgCenter.Notify(405);
                            break;
                        }

                        continue;
                    }

                    // The buffer is sized to everything queued, so it may hold part of a frame or
                    // several frames.
                    var buff = new byte[_mSocket.Available];
                    _mSocket.Receive(buff);
                    ReadFrom(buff);
                }
            }
            catch (Exception e)
            {
                DebugInfo?.Invoke(e.Message);
                MsgCenter.Notify(405);
            }
            finally
            {
                // A reconnect may already have replaced _revThread, and closing here would then
                // close the new socket.
                if (_revThread == Thread.CurrentThread)
                {
                    Close();
                }
            }
        }

        private static void ReadFrom(byte[] raw)
        {
            while (true)
            {
                int left;
                if (_pos < 4)
                {
                    // A header split across reads is filled in over several calls; for example,
                    // two bytes now and two bytes later.
                    left = Math.Min(4 - _pos, raw.Length);
                    if (left > 0)
                    {
                        _sizeBuff = _sizeBuff.Concat(raw.Take(left)).ToArray();
                        raw = raw.Skip(left).ToArray();
                        if (_sizeBuff.Length == 4)
                        {
                            var frameSize = _sizeBuff.ByteArrayToInt();
                            // The size includes the 2 code bytes. Smaller values throw; Receive
                            // catches the exception, posts 405 and closes.
                            if (frameSize < 2)
                            {
                                throw new InvalidDataException($"invalid message size:{frameSize}");
                            }

                            _size = frameSize - 2;
                            DebugInfo?.Invoke($"received message,size:{_size}");
                        }

                        _pos += left;
                    }
                }

                if (_pos >= 4 && _pos < 6)
                {
                    left = Math.Min(6 - _pos, raw.Length);
                    if (left > 0)
                    {
                        _codeBuff = _codeBuff.Concat(raw.Take(left)).ToArray();
                        raw = raw.Skip(left).ToArray();
                        if (_codeBuff.Length == 2)
                        {
                            _code = _codeBuff.ByteArrayToShort();
                            DebugInfo?.Invoke($"code:{_code}");
                        }

                        _pos += left;
                    }
                }

                if (_pos >= 6)
                {
                    // The payload bytes still missing are _size + 6 - _pos.
                    left = Math.Min(_size + 6 - _pos, raw.Length);
                    if (left > 0)
                    {
                        _dataBuff = _dataBuff.Concat(raw.Take(left)).ToArray();
                        raw = raw.Skip(left).ToArray();
                        _pos += left;
                    }
                }

                // The number of bytes still needed. For example, a size field of 5 gives _size 3,
                // and after 9 bytes expect is 6 + 3 - 9 = 0, so the frame is posted. A size of 2
                // posts an empty payload as soon as the header is complete.
                var expect = _pos < 6 ? 6 - _pos : 6 + _size - _pos;
                if (expect == 0)
                {
                    MsgCenter.Notify(_code, _dataBuff);
                    Reset();
                }

                // Looping on the remaining bytes lets one read dispatch several frames.
                if (raw.Length <= 0)
                {
                    break;
                }
            }
        }

        private static void Reset()
        {
            // Fresh arrays are created, not cleared, because the previous _dataBuff now belongs to
            // the queued message.
            _codeBuff = new byte[] { };
            _sizeBuff = new byte[] { };
            _dataBuff = new byte[] { };
            _pos = _size = 0;
            _code = 0;
        }

        public static void Close()
        {
            if (_mSocket == null)
            {
                return;
            }

            // When Close runs on the receive thread, in Receive's finally block, that thread must
            // not abort itself.
            if (_revThread != null && _revThread != Thread.CurrentThread)
            {
                _revThread.Abort();
            }

            _mSocket.Close();
        }
    }
}
