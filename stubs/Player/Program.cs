// Stand-in for the Unity player: starts the game server stand-in and the scene's EnterPoint, runs frames,
// feeds input and prints what the screen shows. See README.md.
// Usage: Player [--fresh] [script]. Commands come from the script file, or from standard input when it is
// redirected (both stop at their end); on a terminal the game runs on at 60 frames a second, taking typed
// commands, until it quits.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        private const string StartComponent = "App.Controller.Loader.EnterPoint";

        public static int Main(string[] args)
        {
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true });
            string script = null;
            foreach (string arg in args)
            {
                if (arg == "--fresh")
                {
                    Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.GetTempFileName());
                }
                else
                {
                    script = arg;
                }
            }
            // The game server stand-in, in-process, on the port the game's shipped settings name, unless one
            // already serves there (stubs/GameServer run on its own keeps the accounts over several starts).
            try
            {
                new GameServer.Server().Start(GameServer.Server.DefaultPort);
            }
            catch (System.Net.HttpListenerException)
            {
                Console.WriteLine("Game server already running on port " + GameServer.Server.DefaultPort);
            }
            StartGame();
            if (script != null)
            {
                RunCommands(File.ReadLines(script));
            }
            else if (Console.IsInputRedirected)
            {
                RunCommands(ReadStdin());
            }
            else
            {
                RunFree();
            }
            return 0;
        }

        private static void StartGame()
        {
            GameObject enterPoint = new GameObject("EnterPoint");
            Type start = Assembly.Load("Game").GetType(StartComponent);
            if (start != null)
            {
                enterPoint.AddComponent(start);
            }
        }

        private static IEnumerable<string> ReadStdin()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                yield return line;
            }
        }

        private static void RunCommands(IEnumerable<string> lines)
        {
            foreach (string line in lines)
            {
                if (PlayerLoop.QuitRequested || !Execute(line))
                {
                    return;
                }
            }
        }

        // Frames at the device's pace; typed commands run between them.
        private static void RunFree()
        {
            ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    commands.Enqueue(line);
                }
            });
            reader.IsBackground = true;
            reader.Start();
            while (!PlayerLoop.QuitRequested)
            {
                string command;
                if (commands.TryDequeue(out command))
                {
                    if (!Execute(command))
                    {
                        return;
                    }
                    continue;
                }
                Frame();
                Thread.Sleep(16);
            }
        }

        // One frame; while the game waits on the network, a frame takes its real 1/60 s.
        private static void Frame()
        {
            if (PlayerLoop.WaitingForIO)
            {
                Thread.Sleep(16);
            }
            PlayerLoop.RunFrame();
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count && !PlayerLoop.QuitRequested; i++)
            {
                Frame();
            }
        }

        // Runs one command line; false when the Player should stop.
        private static bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            string[] parts = line.Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (parts[0])
                {
                    case "wait":
                        Frames(int.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "until":
                        Until(words[0], words.Length > 1 ? int.Parse(words[1], CultureInfo.InvariantCulture) : 3000);
                        break;
                    case "tap":
                        Swipe(rest, 0f, 0f, "tap");
                        break;
                    case "swipe":
                        // The path may hold spaces ("Card: 0"); the offsets are the last two words.
                        Swipe(string.Join(" ", words, 0, words.Length - 2), float.Parse(words[words.Length - 2], CultureInfo.InvariantCulture), float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture), "swipe");
                        break;
                    case "type":
                        if (!PlayerInput.Type(rest))
                        {
                            Console.WriteLine("type: no keyboard is open");
                        }
                        break;
                    case "back":
                        PlayerInput.PressKey(KeyCode.Escape);
                        Frame();
                        break;
                    case "dump":
                        Dump(rest);
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine("unknown command: " + line);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("bad command: " + line);
            }
            return !PlayerLoop.QuitRequested;
        }

        private static void Until(string path, int maxFrames)
        {
            for (int i = 0; i <= maxFrames && !PlayerLoop.QuitRequested; i++)
            {
                if (Find(path) != null)
                {
                    Console.WriteLine("until " + path + ": ok");
                    return;
                }
                if (i < maxFrames)
                {
                    Frame();
                }
            }
            Console.WriteLine("until " + path + ": timeout");
        }

        // GameObject.Find, where a name also matches its live copy "NAME(Clone)" (views are instantiated).
        private static GameObject Find(string path)
        {
            GameObject found = GameObject.Find(path);
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject root in PlayerLoop.Roots())
            {
                found = found ?? Find(root.transform, parts);
            }
            return found;
        }

        private static GameObject Find(Transform t, string[] parts)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return null;
            }
            Transform up = t;
            for (int i = parts.Length - 1; i >= 0 && up != null && (up.name == parts[i] || up.name == parts[i] + "(Clone)"); i--)
            {
                up = up.parent;
                if (i == 0)
                {
                    return t.gameObject;
                }
            }
            foreach (Transform child in t)
            {
                GameObject found = Find(child, parts);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // Press over the object (its collider's centre, else its position), move by dx,dy screen pixels
        // over a few frames, release. A tap is a swipe of 0,0 over two frames.
        private static void Swipe(string path, float dx, float dy, string command)
        {
            GameObject target = Find(path);
            if (target == null)
            {
                Console.WriteLine(command + " " + path + ": not found");
                return;
            }
            Collider collider = target.GetComponent<Collider>();
            Vector3 world = collider != null ? collider.bounds.center : target.transform.position;
            Vector3 screen = Camera.main.WorldToScreenPoint(world);
            PlayerInput.SetMouse(screen.x, screen.y, true);
            Frame();
            int steps = dx == 0f && dy == 0f ? 0 : 5;
            for (int i = 1; i <= steps; i++)
            {
                PlayerInput.SetMouse(screen.x + dx * i / steps, screen.y + dy * i / steps, true);
                Frame();
            }
            PlayerInput.SetMouse(screen.x + dx, screen.y + dy, false);
            Frame();
        }

        private static void Dump(string path)
        {
            if (path.Length == 0)
            {
                foreach (GameObject root in PlayerLoop.Roots())
                {
                    Dump(root, 0);
                }
                return;
            }
            GameObject target = Find(path);
            if (target == null)
            {
                Console.WriteLine("dump " + path + ": not found");
                return;
            }
            Dump(target, 0);
        }

        // One active object a line: its name, text (text meshes) and its colour unless white, sprite name and [tap]
        // for an enabled collider.
        private static void Dump(GameObject go, int depth)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
            object text = Member(go, "tk2dTextMesh", "text");
            if (text != null)
            {
                line.Append(" \"").Append(text.ToString().Replace("\n", "\\n")).Append('"');
                Color color = (Color)Member(go, "tk2dTextMesh", "color");
                if (color != Color.white)
                {
                    line.Append(" color=").Append(string.Concat(new[] { color.r, color.g, color.b, color.a }.Select(e => ((int)Math.Round(e * 255)).ToString("X2"))));
                }
            }
            object sprite = Member(go, null, "CurrentSprite");
            object spriteName = sprite != null ? Member(sprite, "name") : null;
            if (spriteName != null)
            {
                line.Append(" sprite=").Append(spriteName);
            }
            Collider collider = go.GetComponent<Collider>();
            if (collider != null && collider.enabled)
            {
                line.Append(" [tap]");
            }
            Console.WriteLine(line.ToString());
            foreach (Transform child in go.transform)
            {
                Dump(child.gameObject, depth + 1);
            }
        }

        // A member of the plug-in components (tk2d), read by name: the first component of the type named
        // (or any, when null) that has it.
        private static object Member(GameObject go, string typeName, string member)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (typeName == null || c.GetType().Name == typeName)
                {
                    object value = Member(c, member);
                    if (value != null)
                    {
                        return value;
                    }
                }
            }
            return null;
        }

        private static object Member(object target, string member)
        {
            Type type = target.GetType();
            PropertyInfo property = type.GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
            if (property != null)
            {
                return property.GetValue(target, null);
            }
            FieldInfo field = type.GetField(member, BindingFlags.Instance | BindingFlags.Public);
            return field != null ? field.GetValue(target) : null;
        }
    }
}
