// The host's part: builds a registered scene, runs frames of 1/60 s, takes typed commands and
// tells what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Player
{
    public static readonly string[] SceneNames = { "main", "swipethrow", "sticktest", "util" };
    static readonly List<string> s_Log = new List<string>();
    static bool s_Listening;
    List<string> m_Screen = new List<string>();
    GameObject m_Host;

    /// <summary>Every log line since this player started.</summary>
    public static IReadOnlyList<string> Log { get { return s_Log; } }
    public bool Quit { get { return Application.quitRequested; } }

    public Player(string scene, string prefsPath)
    {
        Engine.Reset();
        s_Log.Clear();
        if (!s_Listening)
        {
            s_Listening = true;
            Application.logMessageReceived += (text, stack, type) => s_Log.Add(text);
        }
        PlayerPrefs.path = prefsPath;
        Screen.width = 1080; Screen.height = 1920; Screen.dpi = 120;
        Engine.RegisterScene("main", MainScene.Build);
        Engine.RegisterScene("swipethrow", SwipeThrowScene.Build);
        Engine.RegisterScene("sticktest", StickTestScene.Build);
        Engine.RegisterScene("util", UtilScene.Build);
        Engine.LoadSceneNow(scene);
        Engine.Step(Engine.FrameTime);
        m_Screen = Snapshot();
    }

    /// <summary>Runs one typed command and returns what changed on screen.</summary>
    public string Execute(string line)
    {
        var words = Tokens(line);
        if (words.Count == 0) return "";
        string result = "";
        try
        {
            switch (words[0])
            {
                case "call": result = Call(words[1], words.Skip(2).ToList()); break;
                case "swipe":
                    Swipe(Number(words[1]), Number(words[2]), words.Count > 3 ? Number(words[3]) : 0.2f); break;
                case "tap": Tap(); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); Engine.Step(Engine.FrameTime); break;
                case "wait": Engine.Run(Number(words[1])); break;
                case "show": m_Screen = Snapshot(); return string.Join("\n", m_Screen) + "\n";
                case "quit": Application.Quit(); return "";
                default: return "Unknown command: " + words[0] + " (call, swipe, tap, key, wait, show, quit)\n";
            }
        }
        catch (Exception e)
        {
            return "Can't run '" + line + "': " + e.Message + "\n";
        }
        return result + Changes();
    }

    /// <summary>Mouse down at the lower middle of the screen, moved by (dx, dy) pixels over the time, released.</summary>
    public void Swipe(float dx, float dy, float seconds)
    {
        Vector2 start = new Vector2(Screen.width * 0.5f, Screen.height * 0.2f), d = new Vector2(dx, dy);
        int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
        for (int i = 0; i <= frames; i++)
        {
            Input.SetMouse(true, start + d * ((float)i / frames));
            Engine.Step(Engine.FrameTime);
        }
        Input.SetMouse(false, start + d);
        Engine.Step(Engine.FrameTime);
    }

    public void Tap()
    {
        Vector2 at = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        Input.SetMouse(true, at);
        Engine.Step(Engine.FrameTime);
        Input.SetMouse(false, at);
        Engine.Step(Engine.FrameTime);
    }

    string Call(string target, List<string> args)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("write Type.Method");
        Type type = FindType(target.Substring(0, dot));
        string name = target.Substring(dot + 1);
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == name && !m.IsGenericMethod)
            .OrderBy(m => m.GetParameters().Length == args.Count ? 0 : 1)
            .FirstOrDefault(m => m.GetParameters().Length >= args.Count && m.GetParameters().Skip(args.Count).All(p => p.IsOptional));
        if (method == null) throw new ArgumentException("no method " + name + " with " + args.Count + " arguments on " + type.Name);
        object instance = method.IsStatic ? null : Target(type);
        var pars = method.GetParameters();
        var values = new object[pars.Length];
        for (int i = 0; i < pars.Length; i++)
            values[i] = i < args.Count ? Convert(args[i], pars[i].ParameterType, name) : pars[i].DefaultValue;
        object result;
        try { result = method.Invoke(instance, values); }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            return "";
        }
        if (result is IEnumerator routine)
        {
            var owner = instance as MonoBehaviour ?? Host();
            owner.StartCoroutine(routine);
            Engine.Step(Engine.FrameTime);
            return "";
        }
        Engine.Step(Engine.FrameTime);
        return method.ReturnType == typeof(void) ? "" : "=> " + Format(result) + "\n";
    }

    MonoBehaviour Host()
    {
        if (m_Host == null) m_Host = new GameObject("Host", typeof(HostBehaviour));
        return m_Host.GetComponent<HostBehaviour>();
    }
    class HostBehaviour : MonoBehaviour { }

    /// <summary>The component of that type in the scene, or the type's static Instance.</summary>
    static object Target(Type type)
    {
        if (typeof(Component).IsAssignableFrom(type))
        {
            var found = Object.FindObjectOfType(type);
            if (found != null) return found;
        }
        foreach (var n in new[] { "Instance", "instance" })
        {
            var p = type.GetProperty(n, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (p != null && p.GetValue(null) != null) return p.GetValue(null);
            var f = type.GetField(n, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            if (f != null && f.GetValue(null) != null) return f.GetValue(null);
        }
        throw new InvalidOperationException("no active " + type.Name + " in the scene");
    }

    public static Type FindType(string name)
    {
        foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name && x.DeclaringType == null);
            if (t != null) return t;
        }
        throw new ArgumentException("no type " + name);
    }

    static object Convert(string text, Type type, string method)
    {
        if (text == "null") return null;
        if (type == typeof(string)) return text;
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (type == typeof(Vector3))
        {
            var p = text.Split(',').Select(Number).ToArray();
            return new Vector3(p[0], p[1], p[2]);
        }
        if (typeof(Delegate).IsAssignableFrom(type)) return Callback(type, text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>A callback argument: logs its name and what it was called with.</summary>
    static Delegate Callback(Type type, string label)
    {
        var pars = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
        var array = Expression.NewArrayInit(typeof(object), pars.Select(p => Expression.Convert(p, typeof(object))));
        var call = Expression.Call(typeof(Player).GetMethod(nameof(Called), BindingFlags.NonPublic | BindingFlags.Static), Expression.Constant(label), array);
        return Expression.Lambda(type, call, pars).Compile();
    }
    static void Called(string label, object[] args) { Debug.Log(label + "(" + string.Join(", ", args.Select(Format)) + ")"); }

    static string Format(object o)
    {
        if (o == null) return "null";
        if (o is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
        if (o is string s) return s.Length > 200 ? s.Substring(0, 200) + "..." : s;
        return o.ToString();
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static List<string> Tokens(string line)
    {
        return Regex.Matches(line ?? "", "\"([^\"]*)\"|(\\S+)").Cast<Match>()
            .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
    }

    string Changes()
    {
        var now = Snapshot();
        var sb = new StringBuilder();
        foreach (var l in m_Screen.Except(now)) sb.Append("  - ").Append(l).Append('\n');
        foreach (var l in now.Except(m_Screen)) sb.Append("  + ").Append(l).Append('\n');
        m_Screen = now;
        return sb.ToString();
    }

    /// <summary>What the screen shows: the active UI objects with their texts, where the bodies are,
    /// then the GUI labels.</summary>
    public static List<string> Snapshot()
    {
        var lines = new List<string>();
        foreach (var go in Engine.GameObjects())
            if (go.transform.parent == null && go.activeInHierarchy) Describe(go.transform, go.name == "Canvas" ? "" : go.name, lines);
        foreach (var l in GUI.labels) lines.Add("GUI: " + l);
        return lines;
    }

    static void Describe(Transform t, string path, List<string> lines)
    {
        var text = t.GetComponent<Text>();
        var mesh = t.GetComponent<TextMesh>();
        var image = t.GetComponent<Image>();
        if (text != null && text.enabled) lines.Add(path + ": " + text.text + (text.color == Color.red ? " [red]" : ""));
        else if (mesh != null) lines.Add(path + ": " + mesh.text);
        else if (image != null && image.enabled)
            lines.Add(path + (image.sprite != null ? " [" + image.sprite.name + "]" : "") +
                      (image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.0", CultureInfo.InvariantCulture) : ""));
        if (t.GetComponent<Rigidbody>() != null)
        {
            Vector3 at = t.position;
            lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.0}, {2:0.0}, {3:0.0})", path, at.x, at.y, at.z));
        }
        foreach (Transform c in t)
            if (c.gameObject.activeSelf) Describe(c, path == "" ? c.name : path + "/" + c.name, lines);
    }
}
