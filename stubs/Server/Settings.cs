// Stand-in for the login/version service and the game server (not the real server's rules):
// the settings, read from server.settings beside Server.exe (one key=value a line, '#' starts a
// comment) and then from the command line (--key=value), the command line winning.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace ServerStub
{
    public partial class Settings
    {
        public const string FileName = "server.settings";

        /// <summary>
        /// Both services listen on this address only; the version answer names it.
        /// </summary>
        public const string Address = "127.0.0.1";

        /// <summary>
        /// http-port: the login/version service (0 = a free port).
        /// </summary>
        public int HttpPort = 8080;

        /// <summary>
        /// game-port: the game server (0 = a free port).
        /// </summary>
        public int GamePort = 5566;

        /// <summary>
        /// start-level: a new character's level.
        /// </summary>
        public int StartLevel = 1;

        /// <summary>
        /// start-money: a new character's 元宝 (Client.Money).
        /// </summary>
        public int StartMoney = 0;

        /// <summary>
        /// start-gold: a new character's 银两 (Client.Gold).
        /// </summary>
        public int StartGold = 1000;

        /// <summary>
        /// heartbeat: seconds between two keep-alive pushes (830); the client gives up after 65.
        /// </summary>
        public int Heartbeat = 20;

        /// <summary>
        /// data: the folder holding config.xml and badwords.xml (by default the data folder
        /// beside Server.exe, copied there from 001_AssetsGame/data).
        /// </summary>
        public string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        public static Settings Load(string[] args)
        {
            var settings = new Settings();
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            if (File.Exists(file))
            {
                foreach (var line in File.ReadAllLines(file))
                {
                    var text = line.Trim();
                    if (text.Length == 0 || text.StartsWith("#"))
                    {
                        continue;
                    }
                    settings.Set(text);
                }
            }
            foreach (var arg in args)
            {
                if (!arg.StartsWith("--"))
                {
                    throw new ArgumentException("not a --key=value setting: " + arg);
                }
                settings.Set(arg.Substring(2));
            }
            return settings;
        }

        public void Set(string keyValue)
        {
            var i = keyValue.IndexOf('=');
            if (i < 0)
            {
                throw new ArgumentException("not a key=value setting: " + keyValue);
            }
            var key = keyValue.Substring(0, i).Trim();
            var value = keyValue.Substring(i + 1).Trim();
            switch (key)
            {
                case "http-port":
                    HttpPort = int.Parse(value);
                    break;
                case "game-port":
                    GamePort = int.Parse(value);
                    break;
                case "start-level":
                    StartLevel = int.Parse(value);
                    break;
                case "start-money":
                    StartMoney = int.Parse(value);
                    break;
                case "start-gold":
                    StartGold = int.Parse(value);
                    break;
                case "heartbeat":
                    Heartbeat = int.Parse(value);
                    break;
                case "data":
                    DataDir = value;
                    break;
                default:
                    // An area's own setting: a public field of a partial of this class, named as
                    // the key without its dashes (dig-tick → DigTick).
                    var field = GetType().GetField(key.Replace("-", string.Empty), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (field == null)
                    {
                        throw new ArgumentException("unknown setting: " + key);
                    }
                    field.SetValue(this, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                    break;
            }
        }

        public override string ToString()
        {
            return string.Format("http-port={0} game-port={1} start-level={2} start-money={3} start-gold={4} heartbeat={5} data={6}",
                HttpPort, GamePort, StartLevel, StartMoney, StartGold, Heartbeat, DataDir);
        }
    }
}
