// Stand-in for the Unity player: builds the launcher scene, runs frames in real time (about 30 a
// second) through the engine stand-in's FrameDriver, builds the "main" scene when the game loads it,
// and between frames runs the typed commands read from standard input, one a line (not Unity's code).
//
// Commands (each ends with the line "> done"):
//   ui                 the active objects as a tree: indent, path, then tab-separated details
//                      (* clickable, label="…", sprite=…, input="…")
//   find TEXT          the active objects whose name, label text or sprite name holds TEXT, as ui
//   click PATH         taps the object as NGUI's camera would let it through, or says why not
//   type PATH TEXT     sets the value of the object's UIInput
//   submit PATH        the UIInput's Return key (its onSubmit)
//   key NAME           Input.GetKeyDown(KeyCode.NAME) for one frame
//   swipe DX DY        EasyTouch's On_SwipeEnd with that swipe vector
//   wait SECONDS       lets that much game time pass
//   quit               ends the run (so do Application.Quit and the end of standard input)
// A PATH is the names from the root joined by '/', a name followed by #k for the k-th of its
// siblings with that name (from 0) when there are several.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        private const float FrameSeconds = 1f / 30f;
        private const string DoneMarker = "> done";

        private static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        private static volatile bool inputEnded;

        public static int Main(string[] args)
        {
            StreamWriter stdout = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false));
            stdout.AutoFlush = true;
            Console.SetOut(TextWriter.Synchronized(stdout));

            FrameDriver.LevelLoadRequested += LoadLevel;
            Scenes.BuildLauncher();

            Thread reader = new Thread(ReadInput);
            reader.IsBackground = true;
            reader.Start();

            Run();

            FrameDriver.UnloadAll();
            Console.Out.Flush();
            Environment.Exit(0);
            return 0;
        }

        private static void LoadLevel(string name)
        {
            if (name == "main" && GameUpdate.NoNet)
            {
                // Without the version service the game falls back to a LAN server (10.0.1.223),
                // and no run may connect anywhere but 127.0.0.1.
                Console.WriteLine("? the version service was not reached (is http_proxy set and the server up?); "
                    + "the game would fall back to 10.0.1.223, so the player stops");
                Application.Quit();
            }
            else if (name == "main")
            {
                Scenes.BuildMain();
            }
            else
            {
                Console.WriteLine("LoadLevel: no scene named " + name);
            }
        }

        private static void ReadInput()
        {
            StreamReader input = new StreamReader(Console.OpenStandardInput(), new UTF8Encoding(false));
            string line;
            while ((line = input.ReadLine()) != null)
            {
                lines.Enqueue(line);
            }
            inputEnded = true;
        }

        // The frame loop. One command runs in each gap between frames; its "> done" comes after the
        // frame that follows it (so deferred destroys and new Starts have happened), or, for wait,
        // once the time has passed.
        private static void Run()
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            double last = 0.0;
            bool doneAfterFrame = false;
            float waitUntil = -1f;
            while (true)
            {
                double now = clock.Elapsed.TotalSeconds;
                float dt = (float)Math.Min(now - last, 0.1);
                last = now;
                FrameDriver.RunFrame(dt);
                if (FrameDriver.QuitRequested)
                {
                    if (doneAfterFrame || waitUntil >= 0f)
                    {
                        Console.WriteLine(DoneMarker);
                    }
                    return;
                }
                if (doneAfterFrame)
                {
                    Console.WriteLine(DoneMarker);
                    doneAfterFrame = false;
                }
                if (waitUntil >= 0f)
                {
                    if (UnityEngine.Time.time >= waitUntil)
                    {
                        waitUntil = -1f;
                        Console.WriteLine(DoneMarker);
                    }
                }
                else
                {
                    string line;
                    if (lines.TryDequeue(out line))
                    {
                        float wait;
                        if (!RunCommand(line.Trim(), out wait))
                        {
                            Console.WriteLine(DoneMarker);
                            return;
                        }
                        if (wait >= 0f)
                        {
                            waitUntil = UnityEngine.Time.time + wait;
                        }
                        else
                        {
                            doneAfterFrame = true;
                        }
                    }
                    else if (inputEnded && lines.IsEmpty)
                    {
                        return;
                    }
                }
                double sleep = last + FrameSeconds - clock.Elapsed.TotalSeconds;
                if (sleep > 0.0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(sleep));
                }
            }
        }

        // False for quit. wait is the seconds to let pass, or -1.
        private static bool RunCommand(string line, out float wait)
        {
            wait = -1f;
            if (line.Length == 0)
            {
                return true;
            }
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            try
            {
                switch (verb)
                {
                    case "ui":
                        foreach (GameObject go in FrameDriver.Roots)
                        {
                            PrintTree(go, Segment(go), 0);
                        }
                        break;
                    case "find":
                        Find(rest);
                        break;
                    case "click":
                        Click(rest);
                        break;
                    case "type":
                        TypeText(rest);
                        break;
                    case "submit":
                        Submit(rest);
                        break;
                    case "key":
                        FrameDriver.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                        break;
                    case "swipe":
                        string[] d = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        EasyTouch.RaiseSwipeEnd(new Vector2(ParseFloat(d[0]), ParseFloat(d[1])));
                        break;
                    case "wait":
                        wait = ParseFloat(rest);
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine("? unknown command: " + verb);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("? " + verb + " failed: " + e.GetType().Name + ": " + e.Message);
                Console.WriteLine(e.StackTrace);
            }
            return true;
        }

        private static float ParseFloat(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        // ---- ui and find ----

        private static void PrintTree(GameObject go, string path, int depth)
        {
            if (!go.activeSelf)
            {
                return;
            }
            Console.WriteLine(new string(' ', depth * 2) + path + Details(go));
            foreach (Transform child in go.transform)
            {
                PrintTree(child.gameObject, path + "/" + Segment(child.gameObject), depth + 1);
            }
        }

        private static void Find(string text)
        {
            foreach (GameObject go in FrameDriver.Roots)
            {
                FindIn(go, Segment(go), text);
            }
        }

        private static void FindIn(GameObject go, string path, string text)
        {
            if (!go.activeSelf)
            {
                return;
            }
            UILabel label = go.GetComponent<UILabel>();
            string sprite = SpriteName(go);
            if (go.name.Contains(text)
                || (label != null && label.text != null && label.text.Contains(text))
                || (sprite != null && sprite.Contains(text)))
            {
                Console.WriteLine(path + Details(go));
            }
            foreach (Transform child in go.transform)
            {
                FindIn(child.gameObject, path + "/" + Segment(child.gameObject), text);
            }
        }

        private static string Details(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            if (Clickable(go))
            {
                sb.Append("\t*");
            }
            UILabel label = go.GetComponent<UILabel>();
            if (label != null)
            {
                sb.Append("\tlabel=\"").Append(Escape(label.text)).Append('"');
            }
            string sprite = SpriteName(go);
            if (sprite != null)
            {
                sb.Append("\tsprite=").Append(sprite);
            }
            UIInput input = go.GetComponent<UIInput>();
            if (input != null)
            {
                sb.Append("\tinput=\"").Append(Escape(input.value)).Append('"');
            }
            return sb.ToString();
        }

        private static string SpriteName(GameObject go)
        {
            UI2DSprite sprite = go.GetComponent<UI2DSprite>();
            return sprite != null && sprite.sprite2D != null ? sprite.sprite2D.name : null;
        }

        private static string Escape(string s)
        {
            if (s == null)
            {
                return string.Empty;
            }
            return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        // What UICamera.Click checks, without clicking: an enabled BoxCollider2D on a layer the
        // camera lets through (the object is active, since only active ones are listed).
        private static bool Clickable(GameObject go)
        {
            BoxCollider2D box = go.GetComponent<BoxCollider2D>();
            if (box == null || !box.enabled)
            {
                return false;
            }
            foreach (UICamera camera in UICamera.list)
            {
                if (camera != null)
                {
                    return (camera.eventReceiverMask.value & (1 << UICamera.EventLayer(go))) != 0;
                }
            }
            return false;
        }

        // ---- paths ----

        private static List<GameObject> Siblings(GameObject go)
        {
            Transform parent = go.transform.parent;
            if (parent == null)
            {
                return FrameDriver.Roots;
            }
            List<GameObject> list = new List<GameObject>();
            foreach (Transform t in parent)
            {
                list.Add(t.gameObject);
            }
            return list;
        }

        // The object's name, with #k when several siblings share it.
        private static string Segment(GameObject go)
        {
            int index = 0;
            int count = 0;
            foreach (GameObject s in Siblings(go))
            {
                if (s.name == go.name)
                {
                    if (ReferenceEquals(s, go))
                    {
                        index = count;
                    }
                    count++;
                }
            }
            return count > 1 ? go.name + "#" + index : go.name;
        }

        private static GameObject Resolve(string path)
        {
            List<GameObject> candidates = FrameDriver.Roots;
            GameObject found = null;
            foreach (string part in path.Split('/'))
            {
                string name = part;
                int index = 0;
                int hash = part.LastIndexOf('#');
                int k;
                if (hash >= 0 && int.TryParse(part.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out k))
                {
                    name = part.Substring(0, hash);
                    index = k;
                }
                found = null;
                int seen = 0;
                foreach (GameObject c in candidates)
                {
                    if (c.name == name)
                    {
                        if (seen == index)
                        {
                            found = c;
                            break;
                        }
                        seen++;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                candidates = new List<GameObject>();
                foreach (Transform t in found.transform)
                {
                    candidates.Add(t.gameObject);
                }
            }
            return found;
        }

        private static GameObject Require(string command, string path)
        {
            GameObject go = Resolve(path);
            if (go == null)
            {
                Console.WriteLine("? " + command + ": no object " + path);
            }
            return go;
        }

        // ---- click, type, submit ----

        private static void Click(string path)
        {
            GameObject go = Require("click", path);
            if (go == null)
            {
                return;
            }
            string why;
            if (!UICamera.Click(go, out why))
            {
                Console.WriteLine("? click: nothing happened: " + why);
            }
        }

        // The path may hold spaces: the text starts after the shortest prefix that names an object
        // with a UIInput.
        private static void TypeText(string rest)
        {
            for (int i = rest.IndexOf(' '); i >= 0; i = rest.IndexOf(' ', i + 1))
            {
                GameObject go = Resolve(rest.Substring(0, i));
                if (go != null && go.GetComponent<UIInput>() != null)
                {
                    if (!go.activeInHierarchy)
                    {
                        Console.WriteLine("? type: " + go.name + " is not active");
                        return;
                    }
                    go.GetComponent<UIInput>().value = rest.Substring(i + 1);
                    return;
                }
            }
            GameObject whole = Resolve(rest);
            if (whole != null && whole.GetComponent<UIInput>() != null && whole.activeInHierarchy)
            {
                whole.GetComponent<UIInput>().value = string.Empty;
                return;
            }
            Console.WriteLine("? type: no input in " + rest);
        }

        private static void Submit(string path)
        {
            GameObject go = Require("submit", path);
            if (go == null)
            {
                return;
            }
            UIInput input = go.GetComponent<UIInput>();
            if (input == null)
            {
                Console.WriteLine("? submit: " + path + " has no UIInput");
                return;
            }
            if (!go.activeInHierarchy)
            {
                Console.WriteLine("? submit: " + go.name + " is not active");
                return;
            }
            input.Submit();
        }
    }
}
