/*
 * Keeps the chosen server in static fields. It picks that server from the static Servers list,
 * preferring the server number saved in PlayerPrefs and falling back to the first entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Game
{
    public class ServerManager
    {
        public static string SelectedServerNo;
        public static string SelectedServerAddr;
        public static string SelectedServerPort;
        public static string SelectedServerName;
        public static List<ServerInfo> Servers = new List<ServerInfo>();
        public static void LoadDefault()
        {
            // In the no-network case, a fixed entry is appended; each call appends it again,
            // because the list is never cleared here.
            if (GameUpdate.NoNet)
            {
                Servers.Add(new ServerInfo()
                {
                    ServerAddr = "10.0.1.223",
                    ServerName = string.Empty,
                    ServerNo = "s1",
                    ServerPort = "5566",
                    Status = 1
                });
            }
            var oldServerNo = PlayerPrefs.GetString("ServerNo", string.Empty);
            ServerInfo s = null;
            // An empty saved value skips the lookup. For example, a saved "s2" that is missing
            // from the list falls through to Servers[0].
            if (oldServerNo.Length > 0)
            {
                s = Servers.FirstOrDefault(p => p.ServerNo == oldServerNo);
            }
            if (s == null && Servers.Count > 0)
            {
                s = Servers[0];
            }
            // With an empty list, no server is chosen and the Selected fields keep their previous
            // values, which are null on first use.
            if (s != null)
            {
                SelectedServerNo = s.ServerNo;
                SelectedServerAddr = s.ServerAddr;
                SelectedServerPort = s.ServerPort;
                SelectedServerName = s.ServerName;
            }
        }
    }
}
