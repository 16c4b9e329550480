// Stand-in for the Unity engine (not the engine itself): time, screen, input, log, application,
// saved prefs, resources, HTTP and the phone's activity, as plain working replacements.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's time, screen, input, logging, saved prefs, resources, web requests and
    /// Android calls with plain static state that the Player class drives and reads.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        /// <summary>Scaled time since the start; WaitForSeconds waits on it.</summary>
        public static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 854 by 480 screen, where Unity reports the real display size.
        /// </summary>
        public static int width = 854;
        public static int height = 480;
        public static int sleepTimeout;
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Touches and keys of the current frame, fed by the host through Player.</summary>
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Player.Print(message == null ? "Null" : message.ToString());
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed model name, where Unity reports the device's own.
        /// </summary>
        public static string deviceModel = "Stand-in Phone";
    }

    public static class Application
    {
        internal static string levelName = string.Empty;

        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>Settable here so a run or a test can go offline.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string loadedLevelName { get { return levelName; } }

        /// <summary>The scene changes at the end of the frame.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Player.RequestScene(name);
        }

        public static void Quit()
        {
            Player.Quit();
        }
    }

    /// <summary>Saved values in memory, kept in the file Player.prefsFile names when it is set.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
        public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : string.Empty; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteKey(string key)
        {
            if (values.Remove(key)) Save();
        }

        /// <summary>
        /// Writes the prefs file on every set or delete, where Unity keeps prefs in memory until
        /// Save is called or the application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        internal static void Load()
        {
            values.Clear();
            if (Player.prefsFile == null || !File.Exists(Player.prefsFile)) return;
            foreach (string line in File.ReadAllLines(Player.prefsFile))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Uri.UnescapeDataString(parts[1]);
                if (parts[0] == "i") values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else if (parts[0] == "f") values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                else values[key] = Uri.UnescapeDataString(parts[2]);
            }
        }

        internal static void Save()
        {
            if (Player.prefsFile == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string text = kv.Value is string ? Uri.EscapeDataString((string)kv.Value) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                lines.Add(type + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + text);
            }
            File.WriteAllLines(Player.prefsFile, lines);
        }
    }

    /// <summary>
    /// Files under Resources/ in the output folder load as TextAsset. Anything else is a blank
    /// placeholder: a blank object of the asked type, or an empty prefab GameObject when untyped.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        /// <summary>
        /// Never gives null: a missing asset becomes a blank placeholder, where Unity's Load
        /// returns null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type;
            Object asset;
            if (loaded.TryGetValue(key, out asset)) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length > 0 && (type == null || type == typeof(TextAsset)))
                asset = new TextAsset { text = File.ReadAllText(files[0]) };
            else if (type == null || type == typeof(GameObject))
                asset = Player.Prefab(() => new GameObject(Path.GetFileName(path)));
            else
                asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            loaded[key] = asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing and reports itself done at once, where Unity frees unused assets
            // over later frames.
            return new AsyncOperation { isDone = true };
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>A real HTTP GET; it goes through the proxy that the http_proxy setting names.</summary>
    public class WWW
    {
        private static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
        private readonly Task<string> request;
        private string errorText;

        public WWW(string url)
        {
            this.url = url;
            request = Client().GetStringAsync(url);
        }

        public string url { get; private set; }

        private static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY") ?? string.Empty;
            lock (clients)
            {
                HttpClient client;
                if (!clients.TryGetValue(proxy, out client))
                {
                    HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != string.Empty };
                    if (proxy != string.Empty) handler.Proxy = new WebProxy(proxy);
                    client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                    clients[proxy] = client;
                }
                return client;
            }
        }

        /// <summary>Waits for the reply, so a request finishes within the frame that first asks.</summary>
        public bool isDone
        {
            // Blocks until the reply arrives, where Unity's isDone only polls and returns false
            // while the request is running.
            get
            {
                try { request.Wait(); }
                catch (AggregateException e) { errorText = e.InnerException.Message; }
                return true;
            }
        }

        public string error { get { return isDone ? errorText : null; } }
        public string text { get { return isDone && errorText == null ? request.Result : string.Empty; } }

        public static string EscapeURL(string s)
        {
            return System.Web.HttpUtility.UrlEncode(s);
        }
    }

    /// <summary>
    /// The phone's side: the only class is the player's activity. Every call is recorded in
    /// Player.androidCalls and printed. CallPayment answers unpaid: the next frame every object in
    /// the scene gets "PayResult" with "2".
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// The class name is ignored and no Java object is made.
        /// </summary>
        public AndroidJavaObject(string className) { }

        public void Call(string methodName, params object[] args)
        {
            string call = (methodName + " " + string.Join(" ", args)).Trim();
            Player.androidCalls.Add(call);
            Player.Print("[Android] " + call);
            if (methodName == "CallPayment")
                Player.NextFrame(() => Player.SendToAll("PayResult", "2"));
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>
        /// Ignores the field name and the requested type, and always returns a new object of this
        /// class, where Unity reads a static Java field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(fieldName);
        }
    }
}
