// Stand-in for Unity's platform services: Debug, PlayerPrefs, Application, Screen, SystemInfo, Input, Handheld, GUIUtility, AndroidJava*.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        void Log(object message);
        void Log(string tag, object message);
        void Log(LogType logType, object message);
    }

    class ConsoleLogger : ILogger
    {
        public bool logEnabled = true;
        public void Log(object message) { if (logEnabled) Console.WriteLine(message); }
        public void Log(string tag, object message) => Log(tag + ": " + message);
        public void Log(LogType logType, object message)
        {
            Log(logType == LogType.Log ? message : logType + ": " + message);
            Application.RaiseLog(message + "", logType);
        }
    }

    /// <summary>Writes to standard output.</summary>
    public static class Debug
    {
        public static ILogger unityLogger { get; } = new ConsoleLogger();
        public static void Log(object message) => unityLogger.Log(LogType.Log, message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => unityLogger.Log(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => unityLogger.Log(LogType.Error, message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => unityLogger.Log(LogType.Exception, e);
    }

    /// <summary>Kept as JSON in Application.persistentDataPath/PlayerPrefs.json.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Store Data
        {
            get
            {
                if (store == null)
                {
                    try { store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : null; }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs unreadable: " + e.Message); }
                    store = store ?? new Store();
                }
                return store;
            }
        }
        /// <summary>Clears memory and the file.</summary>
        internal static void Reset()
        {
            store = null;
            try { File.Delete(FilePath); } catch (IOException) { }
        }
        static void Remove(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }

        /// <summary>
        /// Each Set call writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or a normal quit writes them.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string identifier => "com.standin.game";
        /// <summary>
        /// Always Android, whatever the host, where Unity reports the platform that is actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>The setting PERSISTENT_DATA_PATH, else a folder under the temp dir.</summary>
        public static string persistentDataPath
            => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string p && p != "" ? p : Path.Combine(Path.GetTempPath(), "standin-unity");
        public static event Action quitting;
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);
        public static void Quit() { Console.WriteLine("[app] Quit"); quitting?.Invoke(); }
        public static void OpenURL(string url) { Console.WriteLine("[app] OpenURL " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain settable values that never follow a real window, while Unity's width and
        /// height are read-only and report the current screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is a fixed text, where Unity returns an identifier specific to the device.
        /// </summary>
        public static string deviceUniqueIdentifier => "standin-device-0001";
        public static bool supportsImageEffects => true;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> pressedAt = new Dictionary<KeyCode, int>();
        /// <summary>Stand-in only: presses or releases a key; GetKeyDown is true in the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key)) pressedAt[key] = Time.frameCount + 1;
            if (!down) held.Remove(key);
        }
        internal static void Reset() { held.Clear(); pressedAt.Clear(); }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && pressedAt.TryGetValue(key, out var f) && f == Time.frameCount;
    }

    public static class Handheld
    {
        /// <summary>
        /// Only prints a line; nothing vibrates, unlike Unity on a handheld device.
        /// </summary>
        public static void Vibrate() { Console.WriteLine("[device] Vibrate"); }
    }

    public static class GUIUtility
    {
        static string buffer = "";
        /// <summary>Empty text, not null, when nothing was copied.</summary>
        public static string systemCopyBuffer { get { return buffer; } set { buffer = value ?? ""; } }
    }

    /// <summary>Hands every call to the stand-in Android side (AndroidDevice).</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal string className;
        /// <summary>
        /// The constructor arguments are ignored, whereas Unity passes them to the Java
        /// constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) => AndroidDevice.Call(className, methodName, args);
        public T Call<T>(string methodName, params object[] args) => Convert<T>(AndroidDevice.Call(className, methodName, args));
        public void CallStatic(string methodName, params object[] args) => AndroidDevice.Call(className, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Convert<T>(AndroidDevice.Call(className, methodName, args));
        public T GetStatic<T>(string fieldName) => Convert<T>(AndroidDevice.Call(className, fieldName, new object[0]));
        public T Get<T>(string fieldName) => Convert<T>(AndroidDevice.Call(className, fieldName, new object[0]));
        static T Convert<T>(object value) => value is T t ? t : default;
        /// <summary>
        /// Releases nothing, unlike Unity, which frees the Java reference here.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
