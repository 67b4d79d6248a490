// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin) and Input. Nothing is
// drawn: each OnGUI call records its controls in screen coordinates (groups, scroll views and
// GUI.matrix applied), and a click queued by the host makes the control under that point, or with
// that text, return true once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public RectOffset padding = new RectOffset();
    }

    public class GUISkin : Object
    {
        public GUIStyle scrollView = new GUIStyle();
    }

    // One control that an OnGUI call drew.
    public class GUIControl
    {
        public string kind, text, texture, owner;
        public Rect rect;
        public override string ToString()
        {
            return kind + " " + rect + (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\"") + (texture == null ? "" : " [" + texture + "]") + " <" + owner + ">";
        }
    }

    public class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        /// <summary>
        /// The getter always returns 0 here, unlike Unity, which returns the depth last set; the
        /// setter stores the value in depths for the current behaviour, and only when current is
        /// set.
        /// </summary>
        public static int depth { get { return 0; } set { if (current != null) depths[current] = value; } }
        public static GUISkin skin = new GUISkin();

        // What the last frame drew, and the clicks waiting for the next one.
        public static List<GUIControl> drawn = new List<GUIControl>();
        static List<GUIControl> drawing = new List<GUIControl>();
        static readonly List<object> clicks = new List<object>();
        static readonly Stack<Vector2> offsets = new Stack<Vector2>();
        static readonly Dictionary<MonoBehaviour, int> depths = new Dictionary<MonoBehaviour, int>();
        internal static MonoBehaviour current;

        internal static int depthOf(MonoBehaviour b) { int d; return depths.TryGetValue(b, out d) ? d : 0; }

        // Queued by the host or a test: a screen point (top-left origin) or a control's text.
        public static void Click(Vector2 point) { clicks.Add(point); }
        public static void Click(string text) { clicks.Add(text); }

        internal static void BeginFrame()
        {
            drawing = new List<GUIControl>();
            offsets.Clear();
            matrix = Matrix4x4.identity;
            color = Color.white;
        }

        internal static void EndFrame()
        {
            drawn = drawing;
            clicks.Clear();
        }

        static Rect ToScreen(Rect r)
        {
            Vector2 o = offsets.Count == 0 ? Vector2.zero : offsets.Peek();
            Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + o.x, r.y + o.y, 0));
            Vector3 b = matrix.MultiplyPoint(new Vector3(r.x + o.x + r.width, r.y + o.y + r.height, 0));
            return new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
        }

        internal static bool Record(string kind, Rect r, string text, Texture image, GUIStyle style, bool clickable)
        {
            Texture2D bg = style == null ? null : style.normal.background;
            var c = new GUIControl
            {
                kind = kind, rect = ToScreen(r), text = text,
                texture = image != null ? image.name : bg != null ? bg.name : null,
                owner = current == null ? null : current.GetType().Name,
            };
            drawing.Add(c);
            if (!clickable) return false;
            object hit = clicks.FirstOrDefault(k => k is Vector2 p ? c.rect.Contains(p) : (string)k == text && !string.IsNullOrEmpty(text));
            if (hit == null) return false;
            clicks.Remove(hit);
            return true;
        }

        static string Text(string s) { return s ?? ""; }

        public static void Label(Rect r, string text) { Record("Label", r, text, null, null, false); }
        public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, text, null, style, false); }
        public static void Label(Rect r, Texture image) { Record("Label", r, null, image, null, false); }
        public static void Label(Rect r, Texture image, GUIStyle style) { Record("Label", r, null, image, style, false); }
        public static void Box(Rect r, string text) { Record("Box", r, text, null, null, false); }
        public static void Box(Rect r, string text, GUIStyle style) { Record("Box", r, text, null, style, false); }
        public static void Box(Rect r, Texture image) { Record("Box", r, null, image, null, false); }
        public static void Box(Rect r, Texture image, GUIStyle style) { Record("Box", r, null, image, style, false); }
        public static void DrawTexture(Rect r, Texture image) { Record("Texture", r, null, image, null, false); }
        /// <summary>
        /// The ScaleMode argument is ignored here, unlike Unity, where it decides how the image is
        /// fitted to the rectangle.
        /// </summary>
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { Record("Texture", r, null, image, null, false); }
        public static bool Button(Rect r, string text) { return Record("Button", r, Text(text), null, null, true); }
        public static bool Button(Rect r, string text, GUIStyle style) { return Record("Button", r, Text(text), null, style, true); }
        public static bool Button(Rect r, Texture image) { return Record("Button", r, null, image, null, true); }
        public static bool Button(Rect r, Texture image, GUIStyle style) { return Record("Button", r, null, image, style, true); }
        public static bool Toggle(Rect r, bool value, string text, GUIStyle style) { return Record("Toggle", r, Text(text), null, style, true) ? !value : value; }

        /// <summary>
        /// Returns scrollPosition unchanged here, unlike Unity, which returns the position after
        /// any scrolling the user did in this frame.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            Record("ScrollView", position, null, null, null, false);
            Vector2 o = offsets.Count == 0 ? Vector2.zero : offsets.Peek();
            offsets.Push(new Vector2(o.x + position.x - scrollPosition.x, o.y + position.y - scrollPosition.y));
            return scrollPosition;
        }
        public static void EndScrollView() { if (offsets.Count > 0) offsets.Pop(); }

        // GUILayout's areas stack their controls downward.
        internal static Rect area;
        internal static float areaY;
    }

    public static class GUILayout
    {
        /// <summary>
        /// Every layout row here is this high, spans the area's full width and is followed by a
        /// 2-unit gap, unlike Unity, which sizes each control from its style and content.
        /// </summary>
        const float LineHeight = 22;
        // Text that the host typed, for the next TextField.
        public static string typed;

        static Rect Next()
        {
            Rect r = new Rect(GUI.area.x, GUI.area.y + GUI.areaY, GUI.area.width, LineHeight);
            GUI.areaY += LineHeight + 2;
            return r;
        }

        public static void BeginArea(Rect r) { GUI.area = r; GUI.areaY = 0; }
        public static void EndArea() { GUI.area = new Rect(); GUI.areaY = 0; }
        public static void Label(string text) { GUI.Label(Next(), text); }
        public static bool Button(string text) { return GUI.Button(Next(), text); }
        public static string TextField(string text)
        {
            if (typed != null) { text = typed; typed = null; }
            GUI.Record("TextField", Next(), text, null, null, false);
            return text;
        }
        public static string TextArea(string text) { GUI.Record("TextArea", Next(), text, null, null, false); return text; }
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // Set by the host for the next frame. Screen coordinates here have their origin at the bottom left.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseHeld, mouseUp;

        public static int touchCount { get { return touches.Length; } }
        /// <summary>
        /// Only button 0 is modelled here, so buttons 1 and 2 always give false, unlike Unity,
        /// which reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        internal static void EndFrame()
        {
            mouseDown = mouseUp = false;
            touches = touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => new Touch { position = t.position, phase = TouchPhase.Stationary }).ToArray();
        }
    }
}
