// Part of the plain stand-in for the Unity engine: Application, Time, Debug, PlayerPrefs, Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Always LinuxPlayer in this stub; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static bool isEditor { get { return false; } }

        public static bool isMobilePlatform { get { return false; } }

        public static bool isPlaying { get { return true; } }

        public static string loadedLevelName { get { return World.sceneName; } }

        public static string persistentDataPath
        {
            get
            {
                // Unity gives a fixed per-platform folder; this stub uses the PERSISTENT_DATA_PATH
                // variable, else a save folder under the working directory, and creates it on
                // every read.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath { get { return persistentDataPath; } }

        public static string dataPath { get { return Directory.GetCurrentDirectory(); } }

        /// <summary>At the end of the frame: the current scene goes, then the host builds this one.</summary>
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name)
        {
            World.pendingLoad = name;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            // Unity opens the URL in the browser; this stub only logs it and stores it on Host.
            Host.lastOpenedUrl = url;
        }

        /// <summary>There is no renderer: writes a small blank PNG.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            try
            {
                path = Path.GetFullPath(path);
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllBytes(path, Texture2D.BlankPng(32, 32));
            }
            catch (Exception e)
            {
                Debug.LogError("CaptureScreenshot failed: " + e.Message);
            }
        }

        public static void CaptureScreenshot(string filename, int superSize) { CaptureScreenshot(filename); }

        /// <summary>
        /// Unity closes the player; this stub only logs.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Time
    {
        internal static float deltaTimeField;

        public static float deltaTime { get { return deltaTimeField; } }
        public static float unscaledDeltaTime { get { return deltaTimeField; } }
        public static float time { get { return (float)World.time; } }
        public static float timeSinceLevelLoad { get { return (float)World.time; } }
        public static float realtimeSinceStartup { get { return (float)World.time; } }
        public static int frameCount { get { return (int)World.frameCount; } }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }

        static string Text(object message)
        {
            if (message == null) return "Null";
            if (message is Object o && !o) return "null";
            return message.ToString();
        }
    }

    /// <summary>Kept in memory, written to persistentDataPath/PlayerPrefs.json.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void ClearCache() { values = null; loadedFrom = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (File.Exists(loadedFrom))
                {
                    try
                    {
                        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(loadedFrom));
                        foreach (JsonProperty section in doc.RootElement.EnumerateObject())
                        {
                            foreach (JsonProperty p in section.Value.EnumerateObject())
                            {
                                if (section.Name == "ints") values[p.Name] = p.Value.GetInt32();
                                else if (section.Name == "floats") values[p.Name] = p.Value.GetSingle();
                                else if (section.Name == "strings") values[p.Name] = p.Value.GetString();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("PlayerPrefs: cannot read " + loadedFrom + ": " + e.Message);
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        /// <summary>
        /// Unity keeps set values in memory until Save or quit; this stub rewrites the whole file
        /// on every set, delete and clear.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            var ints = new SortedDictionary<string, int>();
            var floats = new SortedDictionary<string, float>();
            var strings = new SortedDictionary<string, string>();
            foreach (var kv in Values)
            {
                if (kv.Value is int i) ints[kv.Key] = i;
                else if (kv.Value is float f) floats[kv.Key] = f;
                else if (kv.Value is string s) strings[kv.Key] = s;
            }
            var all = new Dictionary<string, object> { { "ints", ints }, { "floats", floats }, { "strings", strings } };
            try
            {
                File.WriteAllText(loadedFrom ?? FilePath, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: cannot save: " + e.Message);
            }
        }
    }


    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here; Unity returns the current screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }
}
