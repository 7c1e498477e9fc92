/*
 * Plain data shapes for a server-list result: a version string, the selectable servers, and one
 * extra ServerInfo held in BanshuServer.
 */
using System.Collections.Generic;
namespace Assets.Game
{
    public class ResultInfo
    {
        public string Version { get; set; }
        public List<ServerInfo> Servers { get; set; }
        public ServerInfo BanshuServer { get; set; }
    }

    public class ServerInfo
    {
        public string ServerNo { get; set; }
        public string ServerName { get; set; }
        public string ServerAddr { get; set; }
        /// <summary>
        /// The port is kept as text, and ServerManager copies it unchanged into SelectedServerPort.
        /// </summary>
        public string ServerPort { get; set; }
        public int Status { get; set; }//1 可用 2，爆满 3 维护
    }
}
