// Stand-in for the Unity engine: Time, Input, Screen, Application, PlayerPrefs, Debug, RenderSettings,
// Physics (no colliders: every ray misses), Gizmos (editor drawing: nothing), attributes and enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale = 1f;
        // Advances by each frame's seconds whatever the timeScale.
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysPressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        internal static HashSet<string> buttons = new HashSet<string>(), buttonsPressed = new HashSet<string>(), buttonsDown = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
        public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768 here, whatever the window; Unity reports the actual screen size.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
        public static bool showCursor = true;
        public static bool lockCursor;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        // The host builds scenes; the request is recorded in Engine.LevelLoads.
        public static void LoadLevel(int index) { loadedLevel = index; Engine.LevelLoads.Add(index); }
        /// <summary>
        /// Only recorded here; Unity opens the URL with the browser or system handler.
        /// </summary>
        public static void OpenURL(string url) { Engine.OpenedURLs.Add(url); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory for the run only; Unity saves prefs between sessions.
        /// </summary>
        internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
    }

    public static class Debug
    {
        static void Write(string level, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Engine.Log.Add(text);
            Console.WriteLine(level + text);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to select that object when the message
        /// is clicked in the console.
        /// </summary>
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped here; Unity keeps them in the attribute's min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public enum WrapMode { Once = 1, Loop = 2 }

    public enum KeyCode { Escape = 27, F = 102, K = 107, L = 108, P = 112 }
}
