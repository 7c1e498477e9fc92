using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Game.Message;
using Assets.Game.Util;
using ServerStub;
using Xunit;

namespace Tests.Support
{
    /// <summary>
    /// The servers (login/version service and game server) in this process, on free ports of
    /// 127.0.0.1. A test class shares one.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public readonly ServerHost Host;

        public ServerFixture()
        {
            var settings = Settings.Load(new[] { "--http-port=0", "--game-port=0" });
            Configure(settings);
            Host = new ServerHost(settings);
            Host.Start();
        }

        /// <summary>A test class may change the settings (start level, money…) before the start.</summary>
        protected virtual void Configure(Settings settings)
        {
        }

        public World World
        {
            get { return Host.World; }
        }

        /// <summary>
        /// An account with a character made by the test's own call (as character creation makes
        /// it), already past the new-player guide; change its state before the login.
        /// </summary>
        public Account MakeCharacter(string name, int career = 1, string password = "secret1")
        {
            lock (World.Lock)
            {
                World.Register(name, CommonFunc.MD5(password).ToLower());
                var account = World.Find(name);
                World.CreateCharacter(account, new NewPlayerRQ { Name = name, PlayerName = name, Career = career, Gender = 1 });
                account.Client.Self.Guide1 = 4;
                return account;
            }
        }

        /// <summary>
        /// A player logged in to the character, on the home screen. Unless asked for, the feature
        /// guides count as seen (in the player's PlayerPrefs, where the game keeps them), so that
        /// they don't take the screen over at levels 5, 10 and 15.
        /// </summary>
        public PlayerSession LoggedIn(string name, string password = "secret1", bool guides = false)
        {
            var p = guides ? NewPlayer() : new PlayerSession(Host.HttpPort, name + "Guide", "#Skill##Pvp##Mercenary##QuickCombat##Market#");
            p.ToLogin();
            p.Login(name, password);
            p.WaitFor("UI Root/main/homepage");
            return p;
        }

        /// <summary>Leaves the account's bag only this many free slots.</summary>
        public void KeepFree(Account a, int free)
        {
            lock (World.Lock)
            {
                var c = a.Client;
                foreach (var id in c.FreeESlots.Skip(free).ToList())
                {
                    c.FreeESlots.Remove(id);
                    c.AllESlots.Remove(id);
                    c.PackCap--;
                }
            }
        }

        /// <summary>Reads the server's state under its lock.</summary>
        public T Read<T>(Func<T> read)
        {
            lock (World.Lock)
            {
                return read();
            }
        }

        /// <summary>Waits until the server's state agrees (read under its lock), or fails.</summary>
        public void Until(Func<bool> done, double seconds = 30)
        {
            var sw = Stopwatch.StartNew();
            while (true)
            {
                lock (World.Lock)
                {
                    if (done())
                    {
                        return;
                    }
                }

                Assert.True(sw.Elapsed.TotalSeconds < seconds, "the server's state never agreed");
                System.Threading.Thread.Sleep(100);
            }
        }

        public PlayerSession NewPlayer()
        {
            return new PlayerSession(Host.HttpPort);
        }

        public void Dispose()
        {
            Host.Stop();
        }
    }

    /// <summary>
    /// The player (mono Player.exe) as a child process, driven by its typed commands, as a person
    /// plays: http_proxy points it at the login/version service, and its PlayerPrefs live in a
    /// folder of its own.
    /// </summary>
    public class PlayerSession : IDisposable
    {
        private static int _count;
        private readonly Process _process;
        private readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
        public readonly List<string> Log = new List<string>();

        /// <param name="prefKey">a PlayerPrefs string that the player finds already saved, with prefValue</param>
        public PlayerSession(int httpPort, string prefKey = null, string prefValue = null)
        {
            var dir = Path.Combine(Path.GetTempPath(), "player-" + Process.GetCurrentProcess().Id + "-" + ++_count);
            Directory.CreateDirectory(dir);
            if (prefKey != null)
            {
                File.WriteAllText(Path.Combine(dir, "playerprefs.txt"), Uri.EscapeDataString(prefKey) + "\tstring\t" + Uri.EscapeDataString(prefValue) + "\n");
            }

            var info = new ProcessStartInfo("mono", "\"" + RepoPath("stubs/Player/bin/Debug/net48/Player.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
                WorkingDirectory = dir
            };
            info.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + httpPort;
            info.EnvironmentVariables["UNITY_PLAYERPREFS"] = Path.Combine(dir, "playerprefs.txt");
            info.EnvironmentVariables["UNITY_DEVICE_ID"] = "device-" + _count;
            _process = Process.Start(info);
            _process.StandardInput.AutoFlush = true;
            _process.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null)
                {
                    _lines.CompleteAdding();
                }
                else
                {
                    _lines.Add(e.Data);
                }
            };
            _process.BeginOutputReadLine();
        }

        private static string RepoPath(string relative)
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }

            return Path.Combine(dir, relative);
        }

        /// <summary>Runs one command and gives what the player printed up to its "> done".</summary>
        public List<string> Do(string command)
        {
            _process.StandardInput.WriteLine(command);
            var got = new List<string>();
            var sw = Stopwatch.StartNew();
            string line;
            while (_lines.TryTake(out line, TimeSpan.FromSeconds(150) - sw.Elapsed))
            {
                Log.Add(line);
                if (line == "> done")
                {
                    return got;
                }

                got.Add(line);
            }

            throw new TimeoutException("no answer to " + command + "\n" + string.Join("\n", Log.Skip(Math.Max(0, Log.Count - 60))));
        }

        /// <summary>
        /// The lines of the active objects that show the text: a name, label or sprite that holds
        /// it, or, for `label="…"`, `sprite=…` or a path, the lines that hold exactly that.
        /// </summary>
        public List<string> Find(string text)
        {
            if (text.StartsWith("UI Root/"))
            {
                // A path, maybe followed by a tab and what the line must also show.
                var tab = text.IndexOf('\t');
                var path = tab < 0 ? text : text.Substring(0, tab);
                var shows = tab < 0 ? string.Empty : text.Substring(tab + 1);
                var name = path.Substring(path.LastIndexOf('/') + 1).Split('#')[0];
                return Do("find " + name).Where(l => (l + "\t").StartsWith(path + "\t") && l.Contains(shows)).ToList();
            }

            var term = text.StartsWith("label=\"") ? text.Substring(7).TrimEnd('"') : text.StartsWith("sprite=") ? text.Substring(7) : text;
            return Do("find " + term).Where(l => l.StartsWith("UI Root") && l.Contains(text)).ToList();
        }

        /// <summary>Lets frames run until an active object shows the text, or fails.</summary>
        public string WaitFor(string text, double seconds = 15)
        {
            var sw = Stopwatch.StartNew();
            while (sw.Elapsed.TotalSeconds < seconds)
            {
                var hit = Find(text);
                if (hit.Count > 0)
                {
                    return hit[0];
                }

                Do("wait 0.2");
            }

            throw new Exception("never shown: " + text + "\n" + string.Join("\n", Log.Skip(Math.Max(0, Log.Count - 80))));
        }

        /// <summary>Lets frames run until the check holds, or fails.</summary>
        public void Until(Func<bool> check, double seconds = 15)
        {
            var sw = Stopwatch.StartNew();
            while (!check())
            {
                Assert.True(sw.Elapsed.TotalSeconds < seconds, "never came true\n" + string.Join("\n", Log.Skip(Math.Max(0, Log.Count - 40))));
                Do("wait 0.2");
            }
        }

        /// <summary>Lets frames run until no active object shows the text, or fails.</summary>
        public void WaitGone(string text, double seconds = 15)
        {
            var sw = Stopwatch.StartNew();
            while (Find(text).Count > 0)
            {
                Assert.True(sw.Elapsed.TotalSeconds < seconds, "still shown: " + text);
                Do("wait 0.2");
            }
        }

        /// <summary>The path of the first active object showing the text.</summary>
        public string PathOf(string text)
        {
            return WaitFor(text).Split('\t')[0].Trim();
        }

        /// <summary>
        /// Clicks as a person does: while the game narrows the camera's mask (busy for a moment
        /// after a request), waits and taps again.
        /// </summary>
        public void Click(string path)
        {
            var output = Do("click " + path);
            for (var i = 0; i < 75 && output.Any(l => l.StartsWith("? ") && l.Contains("layer")); i++)
            {
                Do("wait 0.2");
                output = Do("click " + path);
            }

            Assert.DoesNotContain(output, l => l.StartsWith("? "));
        }

        /// <summary>Clicks the object that shows the text (or, when it is a label or sprite, its parent).</summary>
        public void ClickOn(string text, bool parent = false)
        {
            var path = PathOf(text);
            Click(parent ? path.Substring(0, path.LastIndexOf('/')) : path);
        }

        /// <summary>Presses the confirm button of the message box (MessagePop) that shows the text.</summary>
        public void Confirm(string text)
        {
            WaitFor(text);
            var ok = Find("sprite=label25").Select(l => l.Split('\t')[0].Trim()).First(l => l.StartsWith("UI Root/message/"));
            Click(ok.Substring(0, ok.LastIndexOf('/')));
        }

        public void Type(string path, string text)
        {
            var output = Do("type " + path + " " + text);
            Assert.DoesNotContain(output, l => l.StartsWith("? "));
        }

        public void Wait(double seconds)
        {
            Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>Waits out the health notice and the version check, up to the login panel.</summary>
        public void ToLogin()
        {
            WaitFor("sprite=icon36");
        }

        /// <summary>Registers the account through the login panel's register form.</summary>
        public void Register(string name, string password, string confirm = null, bool open = true)
        {
            if (open)
            {
                Click("UI Root/main/login/logined/RG");
            }


            Type("UI Root/main/login/registed/inName", name);
            Type("UI Root/main/login/registed/inPwd#0", password);
            Type("UI Root/main/login/registed/inPwd#1", confirm ?? password);
            Click("UI Root/main/login/registed/QD#0");
        }

        public void Login(string name, string password)
        {
            Type("UI Root/main/login/logined/inName", name);
            Type("UI Root/main/login/logined/inPwd", password);
            Click("UI Root/main/login/logined/sp#4");
        }

        /// <summary>Whether the player ends (Application.Quit) within the time.</summary>
        public bool Ends(int milliseconds = 5000)
        {
            return _process.WaitForExit(milliseconds);
        }

        public void Dispose()
        {
            try
            {
                if (!_process.HasExited)
                {
                    _process.StandardInput.WriteLine("quit");
                    if (!_process.WaitForExit(5000))
                    {
                        _process.Kill();
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
