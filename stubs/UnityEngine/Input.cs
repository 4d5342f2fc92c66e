// Engine stand-in: input that the host sets frame by frame (mouse, keys, touches), the screen and
// the event system's pointer-over-UI answer.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Escape, R, W }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool s_Held, s_WasHeld, s_Down, s_Up;
        static Vector3 s_MousePosition;
        static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down_Keys = new HashSet<KeyCode>();
        static readonly List<Touch> s_Touches = new List<Touch>();

        /// <summary>Host: the left button's state and the pointer position for the next frame.</summary>
        public static void SetMouse(bool held, Vector2 position)
        {
            s_Held = held;
            s_MousePosition = position;
        }
        /// <summary>Host: the fingers on the screen from the next frame on.</summary>
        public static void SetTouches(params Touch[] touches) { s_Touches.Clear(); s_Touches.AddRange(touches); }
        /// <summary>Host: a key pressed in the next frame.</summary>
        public static void PressKey(KeyCode key) { s_Queued.Add(key); }

        internal static void BeginFrame()
        {
            s_Down = s_Held && !s_WasHeld;
            s_Up = !s_Held && s_WasHeld;
            s_WasHeld = s_Held;
            s_Down_Keys.Clear();
            s_Down_Keys.UnionWith(s_Queued);
            s_Queued.Clear();
        }
        internal static void Reset()
        {
            s_Held = s_WasHeld = s_Down = s_Up = false;
            s_MousePosition = Vector3.zero;
            s_Queued.Clear(); s_Down_Keys.Clear(); s_Touches.Clear();
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetKeyDown(KeyCode key) { return s_Down_Keys.Contains(key); }
        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 120;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>Host: whether the pointer is over a UI element.</summary>
        public bool pointerOverUI;
        public bool IsPointerOverGameObject() { return pointerOverUI; }
    }
}
