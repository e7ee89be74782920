// Stand-in for the Unity engine's immediate-mode GUI. Nothing is drawn: the Repaint pass records
// what would be drawn, with its rect in screen pixels, and a pending click hits the first button
// whose rect holds it.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One thing the Repaint pass drew: kind (texture, label, button, field), text or texture name, screen rect.</summary>
    public class Drawn
    {
        public string kind, text;
        public Rect rect;
        public override string ToString() { return kind + " " + text + " at " + rect; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static GUISkin skin;

        /// <summary>The screen: what the last Repaint pass drew.</summary>
        public static List<Drawn> screen { get; private set; } = new List<Drawn>();

        private static List<Drawn> drawing = new List<Drawn>();
        private static Vector2? click;
        private static Vector2 lastClick = new Vector2(-1, -1);
        private static string typed;
        private static Vector2 offset;
        private static Rect clip;
        private static readonly Stack<(Vector2, Rect)> groups = new Stack<(Vector2, Rect)>();

        /// <summary>A click at a screen point, in pixels from the top-left, for the next frame.</summary>
        public static void Click(float x, float y) { click = lastClick = new Vector2(x, y); }

        /// <summary>Text typed into the field that holds the last click, for the next frame.</summary>
        public static void Type(string text) { typed = text; }

        internal static bool EventPending { get { return click != null || typed != null; } }
        internal static bool ClickPending { get { return click != null; } }

        internal static void Reset()
        {
            click = null;
            typed = null;
            lastClick = new Vector2(-1, -1);
            screen = new List<Drawn>();
        }

        internal static void BeginCall()
        {
            matrix = Matrix4x4.identity;
            offset = new Vector2(0, 0);
            clip = new Rect(-1e7f, -1e7f, 2e7f, 2e7f);
            groups.Clear();
        }

        internal static void EndEvent()
        {
            click = null;
            typed = null;
        }

        internal static void BeginRepaint() { drawing = new List<Drawn>(); }
        internal static void EndRepaint() { screen = drawing; }

        private static Rect ToScreen(Rect r)
        {
            Vector3 t = matrix.translation, s = matrix.scale;
            return new Rect(t.x + (r.x + offset.x) * s.x, t.y + (r.y + offset.y) * s.y, r.width * s.x, r.height * s.y);
        }

        private static Rect Intersect(Rect a, Rect b)
        {
            float x = System.Math.Max(a.x, b.x), y = System.Math.Max(a.y, b.y);
            return new Rect(x, y, System.Math.Max(0, System.Math.Min(a.xMax, b.xMax) - x), System.Math.Max(0, System.Math.Min(a.yMax, b.yMax) - y));
        }

        private static void Record(string kind, string text, Rect position)
        {
            Rect r = ToScreen(position);
            if (Event.current.type == EventType.Repaint && r.xMax > clip.x && r.x < clip.xMax && r.yMax > clip.y && r.y < clip.yMax)
                drawing.Add(new Drawn { kind = kind, text = text, rect = r });
        }

        private static bool Holds(Rect position, Vector2 point)
        {
            return Event.current.type != EventType.Repaint && ToScreen(position).Contains(point) && clip.Contains(point);
        }

        private static string Name(Texture image) { return image == null ? "null" : image.name; }

        public static void DrawTexture(Rect position, Texture image) { Record("texture", Name(image), position); }

        public static void Label(Rect position, string text, GUIStyle style) { Record("label", text, position); }

        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, Name(image)); }

        public static bool Button(Rect position, string text)
        {
            Record("button", text, position);
            if (click == null || !Holds(position, click.Value))
                return false;
            click = null;
            return true;
        }

        /// <summary>Returns the typed text when the field holds the last click.</summary>
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            Record("field", text, position);
            if (click != null && Holds(position, click.Value))
                click = null;
            if (typed == null || !Holds(position, lastClick))
                return text;
            text = typed;
            typed = null;
            return text;
        }

        /// <summary>The window's contents are laid out relative to its rect and clipped to it.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Begin(clientRect, new Vector2(0, 0));
            func(id);
            End();
            return clientRect;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
        {
            return Window(id, clientRect, func, content.text, style);
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            return BeginScrollView(position, scrollPosition, viewRect, false, false);
        }

        /// <summary>Contents are offset by the scroll position, which stays within the content.</summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, System.Math.Max(0, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, System.Math.Max(0, viewRect.height - position.height));
            Begin(position, scrollPosition);
            return scrollPosition;
        }

        public static void EndScrollView() { End(); }

        private static void Begin(Rect area, Vector2 scroll)
        {
            groups.Push((offset, clip));
            clip = Intersect(clip, ToScreen(area));
            offset = new Vector2(offset.x + area.x - scroll.x, offset.y + area.y - scroll.y);
        }

        private static void End() { (offset, clip) = groups.Pop(); }
    }

    public enum EventType { MouseDown, MouseUp, KeyDown, Repaint, Layout }

    public class Event
    {
        public static Event current = new Event();
        public EventType type;
    }

    public class GUIStyle { }

    public class GUISkin { }

    public class GUIContent
    {
        public Texture image;
        public string text = string.Empty;
    }

    /// <summary>A blank texture: a name and a size.</summary>
    public class Texture : Object
    {
        public int width, height;

        public Texture(string name, int width, int height)
        {
            this.name = name;
            this.width = width;
            this.height = height;
        }
    }
}
