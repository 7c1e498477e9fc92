// Stand-in for the login/version service (not the real service's rules): a small HTTP/1.0
// responder on 127.0.0.1. The player reaches it as its proxy (http_proxy=http://127.0.0.1:8080),
// so a request names the game's own URL (GET http://login.example/login.aspx?... HTTP/1.1); a
// direct request (GET /login.aspx?...) works the same. The last segment of the path picks the
// answer: version.aspx, register.aspx, login.aspx.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Game;

namespace ServerStub
{
    public class LoginService
    {
        /// <summary>
        /// The version the answer names: the client's own (GameUpdate.version), so no update is
        /// offered.
        /// </summary>
        public const string Version = "1.7";

        private readonly World _world;
        private readonly Func<int> _gamePort;
        private TcpListener _listener;
        private Thread _thread;

        public int Port { get; private set; }

        public LoginService(World world, Func<int> gamePort)
        {
            _world = world;
            _gamePort = gamePort;
        }

        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Parse(Settings.Address), port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _thread = new Thread(Accept) { IsBackground = true, Name = "http" };
            _thread.Start();
        }

        public void Stop()
        {
            _listener.Stop();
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
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    var requestLine = reader.ReadLine();
                    // The headers are read and ignored; a GET has no body.
                    string header;
                    do
                    {
                        header = reader.ReadLine();
                    }
                    while (!string.IsNullOrEmpty(header));
                    int status;
                    string contentType;
                    var body = Answer(requestLine, out status, out contentType);
                    Console.WriteLine("http: {0} -> {1} {2}", requestLine, status, body);
                    var bytes = Encoding.UTF8.GetBytes(body);
                    var head = string.Format("HTTP/1.0 {0} {1}\r\nContent-Type: {2}; charset=utf-8\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n",
                        status, status == 200 ? "OK" : "Not Found", contentType, bytes.Length);
                    var headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Flush();
                }
                catch (Exception e)
                {
                    Console.WriteLine("http: " + e.Message);
                }
            }
        }

        /// <summary>
        /// "GET http://host/a/b.aspx?x=1 HTTP/1.1" or "GET /b.aspx?x=1 HTTP/1.0" → the answer.
        /// </summary>
        public string Answer(string requestLine, out int status, out string contentType)
        {
            status = 200;
            contentType = "text/plain";
            var parts = (requestLine ?? string.Empty).Split(' ');
            var target = parts.Length > 1 ? parts[1] : string.Empty;
            var scheme = target.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                var slash = target.IndexOf('/', scheme + 3);
                target = slash >= 0 ? target.Substring(slash) : "/";
            }
            var q = target.IndexOf('?');
            var path = q >= 0 ? target.Substring(0, q) : target;
            var query = ParseQuery(q >= 0 ? target.Substring(q + 1) : string.Empty);
            var page = path.Substring(path.LastIndexOf('/') + 1).ToLowerInvariant();
            lock (_world.Lock)
            {
                switch (page)
                {
                    case "version.aspx":
                        contentType = "application/json";
                        return VersionJson();
                    case "register.aspx":
                        return _world.Register(Get(query, "username"), Get(query, "pwd"));
                    case "login.aspx":
                        return _world.Login(Get(query, "username"), Get(query, "pwd"));
                }
            }
            status = 404;
            return "not found";
        }

        /// <summary>
        /// The ResultInfo that GameUpdate reads: this machine's game server, under every partner's
        /// filter (the ordinary list, the "banshu" server).
        /// </summary>
        public string VersionJson()
        {
            var server = new ServerInfo
            {
                ServerNo = "s1",
                ServerName = "本机服务器",
                ServerAddr = Settings.Address,
                ServerPort = _gamePort().ToString(),
                Status = 1
            };
            var result = new ResultInfo
            {
                Version = Version,
                Servers = new List<ServerInfo> { server },
                BanshuServer = server
            };
            return SimpleJson.SimpleJson.SerializeObject(result);
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var values = new Dictionary<string, string>();
            foreach (var pair in query.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                var i = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(i >= 0 ? pair.Substring(0, i) : pair);
                var value = i >= 0 ? Uri.UnescapeDataString(pair.Substring(i + 1)) : string.Empty;
                values[key] = value;
            }
            return values;
        }

        private static string Get(Dictionary<string, string> query, string key)
        {
            string value;
            return query.TryGetValue(key, out value) ? value : string.Empty;
        }
    }
}
