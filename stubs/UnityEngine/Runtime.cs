// Stand-in for Unity's runtime statics: Time, Debug, Application, Screen, PlayerPrefs (in
// memory, saved to the host's file), Input (keys and touches the host hands in for one frame),
// the yield instructions and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
            unscaledTime += seconds;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.log?.Invoke(message?.ToString());
        public static void LogWarning(object message) => Host.log?.Invoke("Warning: " + message);
        public static void LogError(object message) => Host.log?.Invoke("Error: " + message);
        public static void LogException(Exception e) => Host.log?.Invoke("Exception: " + e);
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => _values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => _values[key] = value;
        public static void SetFloat(string key, float value) => _values[key] = value;
        public static void SetString(string key, string value) => _values[key] = value;
        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteAll() => _values.Clear();

        // Every saved value, for the host's `prefs` command.
        public static IReadOnlyDictionary<string, object> All => _values;

        public static void Save()
        {
            if (Host.prefsPath == null)
                return;
            var rows = _values.ToDictionary(p => p.Key, p => new[] { p.Value is int ? "int" : p.Value is float ? "float" : "string", Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture) });
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.prefsPath)));
            File.WriteAllText(Host.prefsPath, JsonSerializer.Serialize(rows));
        }

        // Reads back what Save wrote to the host's file, as a phone keeps it between runs.
        public static void Load()
        {
            _values.Clear();
            if (Host.prefsPath == null || !File.Exists(Host.prefsPath))
                return;
            string json = File.ReadAllText(Host.prefsPath);
            if (string.IsNullOrWhiteSpace(json))
                return;
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            foreach (var p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(json))
                _values[p.Key] = p.Value[0] == "int" ? int.Parse(p.Value[1], inv) : p.Value[0] == "float" ? float.Parse(p.Value[1], inv) : (object)p.Value[1];
        }
    }

    public enum KeyCode { Escape = 27, Space = 32, A = 97, D = 100, S = 115 }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _next = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static readonly List<Touch> _nextTouches = new List<Touch>();
        static readonly List<Touch> _touches = new List<Touch>();

        internal static void Press(KeyCode key) => _next.Add(key);
        internal static void Touch(Vector2 position) => _nextTouches.Add(new Touch { fingerId = _nextTouches.Count, position = position, phase = TouchPhase.Began });

        internal static void BeginFrame()
        {
            _down.Clear();
            _down.UnionWith(_next);
            _next.Clear();
            _touches.Clear();
            _touches.AddRange(_nextTouches);
            _nextTouches.Clear();
        }

        internal static void EndFrame()
        {
            _down.Clear();
            _touches.Clear();
        }

        internal static void Clear()
        {
            _next.Clear();
            _nextTouches.Clear();
            EndFrame();
        }

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && _touches.Count > 0;
        public static int touchCount => _touches.Count;
        public static Touch GetTouch(int index) => _touches[index];
    }

    #region Yield instructions
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
    #endregion

    #region Attributes
    public class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }

    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } }
    public class SerializeField : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    #endregion
}
