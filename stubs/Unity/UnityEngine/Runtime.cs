// Stand-in for the Unity engine: simulated time, input fed by the player, Application, Screen, Debug, PlayerPrefs,
// attributes and other small engine services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Time advances by one frame length, taken from targetFrameRate or 30 when that is unset, on
    /// each call to Advance. Input keeps held keys plus down and up sets that EndFrame clears.
    /// PlayerPrefs caches a JSON dictionary that is reread when its path changes and written by
    /// Flush.
    /// </summary>
    public static class Time
    {
        static float FTime;
        static float FDelta;
        internal static float FrameTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); } }
        internal static void Reset() { FTime = 0; FDelta = 0; }
        internal static void Advance() { FDelta = FrameTime; FTime += FDelta; }
        public static float time { get { return FTime; } }
        public static float deltaTime { get { return FDelta; } }
        /// <summary>
        /// The setter ignores its value and the fixed step equals the frame length, unlike Unity,
        /// where fixedDeltaTime is a separate setting.
        /// </summary>
        public static float fixedDeltaTime { get { return FDelta > 0 ? FDelta : FrameTime; } set { } }
        /// <summary>
        /// This and unscaledTime return the simulated clock, unlike Unity, where both follow real
        /// time.
        /// </summary>
        public static float realtimeSinceStartup { get { return FTime; } }
        public static float unscaledTime { get { return FTime; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1 = 324
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> FHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> FDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> FUp = new HashSet<KeyCode>();

        internal static void Reset() { FHeld.Clear(); FDown.Clear(); FUp.Clear(); mousePosition = Vector3.zero; }
        internal static void EndFrame() { FDown.Clear(); FUp.Clear(); }

        // Fed by the player: a key or mouse button goes down or up before the next frame.
        public static void Press(KeyCode key) { if (FHeld.Add(key)) FDown.Add(key); }
        public static void Release(KeyCode key) { if (FHeld.Remove(key)) FUp.Add(key); }

        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode k) { return FHeld.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return FDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return FUp.Contains(k); }
        public static bool GetMouseButton(int b) { return FHeld.Contains(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return FDown.Contains(KeyCode.Mouse0 + b); }
        public static float GetAxis(string axis) { return GetAxisRaw(axis); }
        /// <summary>
        /// Only the arrow keys drive the axes, and GetAxis returns this raw value unsmoothed. In
        /// Unity the default axes also read the WASD keys, GetAxis is smoothed, and an unknown axis
        /// name throws instead of giving 0.
        /// </summary>
        public static float GetAxisRaw(string axis)
        {
            switch (axis)
            {
                case "Horizontal": return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
                default: return 0;
            }
        }
    }

    public enum RuntimePlatform { Android = 11 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0"; } }
        public static string bundleIdentifier { get { return "com.example.wuxia"; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseTraditional;
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static void OpenURL(string url) { Engine.Print("open url: " + url); }
        public static void Quit() { Engine.Print("quit"); Engine.QuitRequested = true; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1280 by 800, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 800; } }
        public static int sleepTimeout { get; set; }
    }

    public static class QualitySettings { public static int vSyncCount { get; set; } }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? ("device-" + Environment.MachineName); }
        }
    }

    public static class Debug
    {
        public static void Log(object m) { Console.Error.WriteLine(m); }
        public static void LogWarning(object m) { Console.Error.WriteLine(m); }
        public static void LogException(Exception e) { Engine.Error("LogException", e); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 a, Vector3 b) { }
    }

    // A real store kept in a JSON file: $UNITY_PREFS, else prefs.json beside the player.
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> FValues;
        static string FPath;

        static string PrefsPath { get { return Environment.GetEnvironmentVariable("UNITY_PREFS") ?? Path.Combine(AppContext.BaseDirectory, "prefs.json"); } }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (FValues == null || FPath != PrefsPath)
                {
                    FPath = PrefsPath;
                    FValues = File.Exists(FPath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FPath))
                        : new Dictionary<string, JsonElement>();
                }
                return FValues;
            }
        }
        // Written to the file at the end of the frame (and before a restart), as Unity keeps them in memory till then.
        static bool FDirty;
        static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); FDirty = true; }
        internal static void Flush() { if (FDirty && FPath == PrefsPath) Save(); FDirty = false; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void Save() { File.WriteAllText(FPath, JsonSerializer.Serialize(FValues)); FDirty = false; }
        // Drops what is in memory, so the next read comes from the file (a restart).
        public static void Reload() { Flush(); FValues = null; }

        public static int GetInt(string key, int def = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : def;
        }
        public static float GetFloat(string key, float def = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : def;
        }
        public static string GetString(string key, string def = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
        }
        public static void SetInt(string key, int v) { Set(key, v); }
        public static void SetFloat(string key, float v) { Set(key, v); }
        public static void SetString(string key, string v) { Set(key, v ?? string.Empty); }
    }

    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
    public static class GUILayout { public static void Space(float pixels) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

// Imported by some scripts; none of its members is called.
namespace UnityEngine.Assertions
{
    internal static class ImportedOnly { }
}
