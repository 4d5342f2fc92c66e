// Engine stand-in: camera projection, audio written to the log, UI texts and images, and the GUI
// labels drawn in OnGUI, kept for the host to print. Nothing is rendered or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (var c in Engine.Components())
                    if (c is Camera cam && cam.isActiveAndEnabled && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        float Focal { get { return 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float z = Math.Abs(l.z) < 1e-5f ? 1e-5f : l.z;
            return new Vector3((l.x * Focal / Aspect / z + 1f) * 0.5f, (l.y * Focal / z + 1f) * 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 l = new Vector3((v.x * 2f - 1f) * Aspect * v.z / Focal, (v.y * 2f - 1f) * v.z / Focal, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool mute;

        public void Play()
        {
            if (clip != null && !mute) Debug.Log("Sound " + clip.name);
        }
        /// <summary>
        /// This stub does nothing on Stop, unlike Unity, where Stop halts the clip that is playing.
        /// </summary>
        public void Stop() { }
        public void PlayOneShot(AudioClip c)
        {
            if (c != null && !mute) Debug.Log("Sound " + c.name);
        }
    }

    public class Texture : Object { }
    public enum TextureFormat { ARGB32, RGBA32 }
    public class Texture2D : Texture
    {
        readonly Color[] m_Pixels;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false)
        {
            this.width = width; this.height = height;
            m_Pixels = new Color[width * height];
        }
        public void SetPixel(int x, int y, Color c) { m_Pixels[y * width + x] = c; }
        public void Apply() { }
    }
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class Font : Object { }
    public class Material : Object { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public Font font;
        public TextAnchor alignment;
        public int fontSize;
        public float fixedHeight;
        public bool richText;
        public FontStyle fontStyle;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public enum EventType { Layout, Repaint }

    /// <summary>The GUI pass OnGUI is running in: each frame lays out first, then draws.</summary>
    public class Event
    {
        public static Event current { get; } = new Event();
        public EventType type;
    }

    public static class GUILayoutUtility
    {
        public static Rect GetRect(GUIContent content, GUIStyle style)
        {
            float h = style.fixedHeight > 0 ? style.fixedHeight : Math.Max(style.fontSize, 12);
            // The rect always sits at 0, 0 here, with a width guessed from the character count,
            // unlike Unity, which measures the text and places the rect in the current layout.
            return new Rect(0, 0, (content.text ?? "").Length * Math.Max(style.fontSize, 12) * 0.5f, h);
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        static readonly List<string> s_Labels = new List<string>();

        /// <summary>Host: the texts GUI.Label drew in the last frame.</summary>
        public static IReadOnlyList<string> labels { get { return s_Labels; } }

        internal static void BeginFrame() { s_Labels.Clear(); color = Color.white; }
        internal static void Reset() { BeginFrame(); depth = 0; }

        public static void Label(Rect position, string text) { s_Labels.Add(text); }
        /// <summary>
        /// The position and style are ignored here; only the text is recorded for the host.
        /// </summary>
        public static void Label(Rect position, GUIContent content, GUIStyle style) { s_Labels.Add(content.text); }
        public static void DrawTexture(Rect position, Texture image) { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
}
