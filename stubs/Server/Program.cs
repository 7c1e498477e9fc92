// Stand-in for the login/version service and the game server, in one process (not the real
// server's rules). Start: mono stubs/Server/bin/Debug/net48/Server.exe [--key=value ...]; the
// settings are in Settings.cs. A test may instead make a ServerHost in its own process, with
// ports 0 for free ones.
using System;
using System.Threading;

namespace ServerStub
{
    public class ServerHost
    {
        public readonly Settings Settings;
        public readonly World World;
        public readonly LoginService Login;
        public readonly GameServer Game;

        public ServerHost(Settings settings)
        {
            Settings = settings;
            World = new World(settings, GameConfig.Load(settings.DataDir));
            Game = new GameServer(World);
            Login = new LoginService(World, () => Game.Port);
        }

        public int HttpPort
        {
            get { return Login.Port; }
        }

        public int GamePort
        {
            get { return Game.Port; }
        }

        public void Start()
        {
            Game.Start(Settings.GamePort);
            Login.Start(Settings.HttpPort);
        }

        public void Stop()
        {
            Login.Stop();
            Game.Stop();
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            Settings settings;
            try
            {
                settings = Settings.Load(args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            var host = new ServerHost(settings);
            host.Start();
            Console.WriteLine("settings: " + settings);
            Console.WriteLine("login/version service on http://{0}:{1}/ (player: http_proxy=http://{0}:{1})", Settings.Address, host.HttpPort);
            Console.WriteLine("game server on {0}:{1}", Settings.Address, host.GamePort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
