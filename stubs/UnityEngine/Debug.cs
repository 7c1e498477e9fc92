// Stand-in for UnityEngine's Debug: Log writes the message to standard output (not Unity's code).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly object gate = new object();

        public static void Log(object message)
        {
            lock (gate)
            {
                Console.WriteLine(message == null ? "Null" : message.ToString());
                Console.Out.Flush();
            }
        }

        internal static void LogException(Exception e)
        {
            Log(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }
    }
}
