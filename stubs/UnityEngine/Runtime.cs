// Stand-in for the Unity engine (UnityEngine): time, saved data, logging, application, screen, input and resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Advanced by the host's frames on simulated time.</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// Read-only here and fixed at Unity's default of 0.02, while Unity lets it be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; internal set; }

        internal static void _Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    /// <summary>Kept in memory; Save writes them to the file the host names, which is read back at start.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private static string _path;

        public static int GetInt(string _key, int _default = 0) => _values.TryGetValue(_key, out object _value) && _value is int _int ? _int : _default;
        public static string GetString(string _key, string _default = "") => _values.TryGetValue(_key, out object _value) && _value is string _string ? _string : _default;
        public static void SetInt(string _key, int _value) => _values[_key] = _value;
        public static void SetString(string _key, string _value) => _values[_key] = _value;
        public static void DeleteAll() => _values.Clear();

        public static void Save()
        {
            if (_path != null)
            {
                File.WriteAllText(_path, JsonSerializer.Serialize(_values));
            }
        }

        /// <summary>The host's side: where saved data lives; what is there is loaded now.</summary>
        public static void UseFile(string _file)
        {
            _path = _file;
            _values.Clear();
            if (File.Exists(_file))
            {
                foreach (KeyValuePair<string, JsonElement> _pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_file)))
                {
                    _values[_pair.Key] = _pair.Value.ValueKind == JsonValueKind.Number ? _pair.Value.GetInt32() : (object)_pair.Value.GetString();
                }
            }
        }

        internal static void _Reset()
        {
            _path = null;
            _values.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object _message) => Print(_message);
        public static void LogError(object _message) => Print("Error: " + _message);

        private static void Print(object _message)
        {
            Host.log.Add(_message?.ToString());
            Console.WriteLine("log: " + _message);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }

    /// <summary>Numbered as in the engine; only the members the game meets are declared.</summary>
    public enum SystemLanguage
    {
        English = 10,
        Polish = 27,
        Unknown = 42
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, whatever machine runs it, unlike Unity, which reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>From the machine's language setting (LANGUAGE, LC_ALL, LC_MESSAGES or LANG).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string _setting = new[] { "LANGUAGE", "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable).FirstOrDefault(_v => !string.IsNullOrEmpty(_v)) ?? string.Empty;
                return _setting.StartsWith("en") ? SystemLanguage.English : (_setting.StartsWith("pl") ? SystemLanguage.Polish : SystemLanguage.Unknown);
            }
        }

        public static void Quit() => Host.Quit();

        /// <summary>
        /// Only logs the address, where Unity would open it.
        /// </summary>
        public static void OpenURL(string _url) => Debug.Log("Open URL: " + _url);
    }

    public static class Screen
    {
        public static int width { get; private set; } = 480;
        public static int height { get; private set; } = 800;
        /// <summary>
        /// A fixed 160, where Unity reports the device's own value.
        /// </summary>
        public static float dpi => 160f;

        /// <summary>
        /// The fullscreen flag is ignored here.
        /// </summary>
        public static void SetResolution(int _width, int _height, bool _fullscreen)
        {
            width = _width;
            height = _height;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>What the host feeds for the current frame.</summary>
    public static class Input
    {
        internal static Touch[] _touches = new Touch[0];
        internal static readonly HashSet<string> _buttonsDown = new HashSet<string>();

        public static Touch[] touches => _touches;
        public static bool GetButtonDown(string _name) => _buttonsDown.Contains(_name);

        internal static void _Clear()
        {
            _touches = new Touch[0];
            _buttonsDown.Clear();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string _text)
        {
            text = _text;
        }

        public string text { get; }
        public override string ToString() => text;
    }

    /// <summary>Reads the game's bundled files from Resources/ beside the program.</summary>
    public static class Resources
    {
        public static T Load<T>(string _path) where T : Object
        {
            string _folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string _file = Directory.Exists(_folder) ? Directory.GetFiles(_folder, _path + ".*").FirstOrDefault() : null;
            // Only TextAsset can load here. Any other type gives null even when the file exists,
            // unlike Unity, which also loads sprites, fonts and other assets.
            return _file != null && typeof(T) == typeof(TextAsset) ? new TextAsset(File.ReadAllText(_file)) as T : null;
        }
    }

    /// <summary>Handed on to System.Text.Json: public fields, enums as numbers.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string _json) => JsonSerializer.Deserialize<T>(_json, new JsonSerializerOptions { IncludeFields = true });
    }
}
