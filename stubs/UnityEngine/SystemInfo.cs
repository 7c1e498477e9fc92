// Stand-in for UnityEngine's SystemInfo and Screen: a device id stable for the run (the environment
// variable UNITY_DEVICE_ID, else a Guid made once) and the kept sleep timeout (not Unity's code).
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        private static string deviceId;

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID");
                    deviceId = string.IsNullOrEmpty(env) ? Guid.NewGuid().ToString("N") : env;
                }
                return deviceId;
            }
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
