// The start: a console program that plays the Unity player. It loads a scene, runs frames, takes
// typed commands from standard input and prints the screen (its GUITextures and what the last
// OnGUI drew).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Arguments are read left to right: --data and --player each take the next argument as
        /// their value, and any other argument names the scene, the last one winning. Commands are
        /// then read until standard input ends or a line is exactly "quit".
        /// </summary>
        public static int Main(string[] args)
        {
            string scene = "MainMenu";
            Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".farm-game");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data") Application.persistentDataPath = Path.GetFullPath(args[++i]);
                else if (args[i] == "--player") Prime31.FacebookAndroid.localPlayerId = args[++i];
                else scene = args[i];
            }
            Start(scene);
            Console.WriteLine("Scene " + scene + ". Commands: run N, click TEXT, tap X Y, drag X1 Y1 X2 Y2 N, type TEXT, screen, where NAME, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                // A failing command prints "? " and its message, and the loop goes on to the next
                // line.
                try { Console.Write(Command(line)); }
                catch (Exception e) { Console.WriteLine("? " + e.Message); }
            }
            Engine.Quit();
            return 0;
        }

        public static void Start(string scene)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            Application.dataPath = AppContext.BaseDirectory;
            // The builder is set before the first LoadScene so that the scene is built by
            // Scenes.Build.
            Engine.sceneBuilder = Scenes.Build;
            Engine.LoadScene(scene);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

        // Screen points are typed with their origin at the top left, as the printed screen shows them.
        static Vector2 Touch(float x, float y) { return new Vector2(x, Screen.height - y); }

        /// <summary>
        /// The GUI click uses the typed top-left point, while the touches use the flipped points.
        /// Each path point gets its own frame: the first is Began with mouseDown, the last is Ended
        /// with mouseUp, and those between are Moved. mouseHeld stays true on every frame but the
        /// last.
        /// </summary>
        static void Press(Vector2 guiPoint, Vector2[] path)
        {
            GUI.Click(guiPoint);
            for (int i = 0; i < path.Length; i++)
            {
                TouchPhase phase = i == 0 ? TouchPhase.Began : i == path.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved;
                Input.touches = new[] { new UnityEngine.Touch { position = path[i], phase = phase } };
                Input.mousePosition = path[i];
                Input.mouseDown = i == 0;
                Input.mouseHeld = i < path.Length - 1;
                Input.mouseUp = i == path.Length - 1;
                Engine.Frame();
            }
            // Clearing the touches keeps the last Ended touch from being seen again on later
            // frames.
            Input.touches = new UnityEngine.Touch[0];
        }

        // The GUITextures on screen, which Unity's GUI layer draws under what OnGUI draws.
        static IEnumerable<GUIControl> Layer()
        {
            return Object.FindObjectsOfType(typeof(GUITexture)).Cast<GUITexture>()
                .Where(t => t.enabled && t.gameObject.activeInHierarchy && t.color.a > 0 && t.texture != null)
                .Select(t =>
                {
                    Vector3 p = t.transform.position;
                    Rect r = t.pixelInset;
                    return new GUIControl
                    {
                        kind = "GUITexture", owner = t.name, texture = t.texture.name,
                        rect = new Rect(p.x * Screen.width + r.x, Screen.height - p.y * Screen.height - r.y - r.height, r.width, r.height),
                    };
                });
        }

        // One typed command; answers what it prints.
        public static string Command(string line)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            // rest keeps its inner spaces, so click, type and where can take text of several
            // words.
            string rest = line.Trim().Substring(w[0].Length).Trim();
            switch (w[0])
            {
                case "run": Frames(w.Length > 1 ? int.Parse(w[1]) : 1); return "";
                case "click": GUI.Click(rest); Engine.Frame(); return "";
                case "tap":
                    float x = float.Parse(w[1]), y = float.Parse(w[2]);
                    // A tap is a two-frame press at one point: Began on the first frame, Ended on
                    // the second.
                    Press(new Vector2(x, y), new[] { Touch(x, y), Touch(x, y) });
                    return "";
                case "drag":
                    Vector2 a = Touch(float.Parse(w[1]), float.Parse(w[2])), b = Touch(float.Parse(w[3]), float.Parse(w[4]));
                    int n = Math.Max(2, w.Length > 5 ? int.Parse(w[5]) : 10);
                    // The step fraction is clamped at 1, so the last two points both lie at the
                    // end. For example, n = 4 gives fractions 0, 0.5, 1 and 1, so the drag ends
                    // with a still frame at the end point. The GUI point (-1, -1) lies off screen.
                    Press(new Vector2(-1, -1), Enumerable.Range(0, n).Select(i => a + (b - a) * (Math.Min(i, n - 2) / (float)(n - 2))).ToArray());
                    return "";
                case "type": GUILayout.typed = rest; return "";
                // GUITextures are listed first, then what OnGUI drew, one control per line.
                case "screen": return string.Join("", Layer().Concat(GUI.drawn).Select(c => c + "\n"));
                case "where":
                    GameObject g = GameObject.Find(rest);
                    return g == null ? "not found\n" : rest + " at " + g.transform.position + "\n";
                default: return "? run N | click TEXT | tap X Y | drag X1 Y1 X2 Y2 N | type TEXT | screen | where NAME | quit\n";
            }
        }
    }
}
