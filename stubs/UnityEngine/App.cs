// Engine stand-in: application, logging, quality, global shader values, scene loading, attributes
// and the UnityAction/UnityEvent delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>Host: the application's bundle identifier.</summary>
        public static string identifier = "com.example.stickgame";
        internal static bool m_Quit;
        /// <summary>Host: whether a script asked the application to quit.</summary>
        public static bool quitRequested { get { return m_Quit; } }

        /// <summary>
        /// This stub only logs the URL, where Unity opens it with the system's handler, such as a
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        /// <summary>
        /// Here Quit only raises the flag that quitRequested reports and writes a log line, where
        /// Unity's player ends the application.
        /// </summary>
        public static void Quit() { m_Quit = true; Debug.Log("Application.Quit"); }

        internal static void Emit(string message, LogType type)
        {
            var handler = logMessageReceived;
            if (handler != null) handler(message, "", type);
        }
        internal static void Reset() { m_Quit = false; }
    }

    public static class Debug
    {
        /// <summary>Host: whether log lines are also written to standard output.</summary>
        public static bool echo = true;

        static void Write(string prefix, object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            if (echo) Console.WriteLine(prefix + text);
            Application.Emit(text, type);
        }
        public static void Log(object message) { Write("", message, LogType.Log); }
        public static void LogWarning(object message) { Write("Warning: ", message, LogType.Warning); }
        public static void LogError(object message) { Write("Error: ", message, LogType.Error); }
        /// <summary>
        /// Both draw calls have empty bodies in this stub, where Unity draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class QualitySettings
    {
        static int s_Level = 1;
        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { s_Level = index; }
        internal static void Reset() { s_Level = 1; }
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly Dictionary<int, object> s_Values = new Dictionary<int, object>();

        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out var id)) s_Ids[name] = id = s_Ids.Count + 1;
            return id;
        }
        public static void SetGlobalFloat(int id, float value) { s_Values[id] = value; }
        public static void SetGlobalColor(int id, Color value) { s_Values[id] = value; }
        public static float GetGlobalFloat(string name) { return s_Values.TryGetValue(PropertyToID(name), out var v) && v is float f ? f : 0f; }
        public static Color GetGlobalColor(string name) { return s_Values.TryGetValue(PropertyToID(name), out var v) && v is Color c ? c : Color.clear; }
        internal static void Reset() { s_Values.Clear(); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// These attribute stubs drop their constructor arguments, unlike Unity, whose Range, Header,
    /// Space and Tooltip attributes keep them in public fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(Engine.SceneName(sceneBuildIndex)); }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }
}
