// Stand-in for Unity's Application, Time, Screen, Debug, PlayerPrefs, Resources and Input: settings
// the host and tests set, PlayerPrefs in one file under persistentDataPath, and Resources read
// from the Resources/ folder beside dataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "farm-data");
        // The folder that holds Resources/.
        public static string dataPath = ".";
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName = "";
        public static readonly List<string> openedURLs = new List<string>();

        // Takes effect at the end of the frame, as in Unity.
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
        /// <summary>
        /// The URL is only recorded in openedURLs and nothing is opened, where Unity hands it to
        /// the system to open.
        /// </summary>
        public static void OpenURL(string url) { openedURLs.Add(url); }

        // Writes a blank PNG (one white pixel).
        public static void CaptureScreenshot(string fileName)
        {
            string path = Path.IsPathRooted(fileName) ? fileName : Path.Combine(persistentDataPath, fileName);
            File.WriteAllBytes(path, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is a fixed step of 0.02 seconds each frame unless a test or the host sets another,
        /// where Unity measures deltaTime anew every frame and lets scripts only read it.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
    }

    public static class Debug
    {
        public static bool quiet;
        public static void Log(object message) { if (!quiet) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (!quiet) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    prefs = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]))
                        : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        /// <summary>
        /// Every set rewrites the whole file at once, where Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Prefs[key] = value; Save(); }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Prefs.ContainsKey(key) && int.TryParse(Prefs[key], out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static string GetString(string key) { return Prefs.ContainsKey(key) ? Prefs[key] : ""; }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // The host registers the prefabs that scripts load by path.
        public static void Register(string path, GameObject prefab) { prefabs[path] = Engine.Prefab(prefab); }

        public static Object Load(string path)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab)) return prefab;
            string file = Path.Combine(Application.dataPath, "Resources", path);
            foreach (string ext in new[] { ".xml", ".txt" })
                if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
            // Art and sound: a blank placeholder named after its path.
            if (path.StartsWith("BGM/")) return new AudioClip { name = path };
            // A path with no prefab or text file still gives a blank placeholder texture, where
            // Unity's Resources.Load returns null for anything it cannot find.
            return new Texture2D(1, 1) { name = path };
        }
    }
}
