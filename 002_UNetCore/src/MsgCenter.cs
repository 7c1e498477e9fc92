/*
 * Passes numeric-coded messages from background threads to one polling thread. Notify enqueues a
 * code with optional data. Each HandleMsgs call dequeues at most one message and invokes the
 * handler registered for its code. Messages whose code has no handler are dropped silently.
 */
using System.Collections.Generic;

namespace UNet.Core
{
    public static class MsgCenter
    {
        private class Message
        {
            internal short Code;
            internal byte[] Data;
        }

        /// <summary>
        /// Filled from the receive and socket callback threads and drained by the polling thread,
        /// under a lock on the queue.
        /// </summary>
        private static readonly Queue<Message> MsgQueue = new Queue<Message>();

        private static readonly Dictionary<short, MsgDelegate> MsgHandlers =
            new Dictionary<short, MsgDelegate>();

        public static void RegHandler(short msgcode, MsgDelegate action)
        {
            // Dictionary.Add throws ArgumentException if the code already has a handler, so each
            // code gets exactly one handler.
            MsgHandlers.Add(msgcode, action);
        }

        public static void Notify(short code, byte[] data = null)
        {
            lock (MsgQueue)
            {
                MsgQueue.Enqueue(new Message
                {
                    Code = code,
                    Data = data
                });
            }
        }

        public static void HandleMsgs()
        {
            Message m;
            lock (MsgQueue)
            {
                if (MsgQueue.Count == 0)
                {
                    return;
                }

                m = MsgQueue.Dequeue();
            }
            // The handler runs outside the lock, so Notify calls made during handling do not
            // block.
            if (MsgHandlers.ContainsKey(m.Code))
            {
                MsgHandlers[m.Code](m.Data);
            }
        }
    }
}
