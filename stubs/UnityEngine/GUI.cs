// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; GUI.Button answers a mouse release inside
// its rect (GUI coordinates: origin top-left, inside the current group); text fields return their text unchanged.
// GUILayout places controls by a fixed layout, so that a host can work out where a control sits:
// - a layout cursor starts at (0,0) of each GUI.BeginGroup, and of the top level before each OnGUI call;
// - at top level and in BeginVertical controls stack downward; in BeginHorizontal they go left to right, and
//   EndHorizontal moves down by the row's tallest control and back to the row's left edge;
// - a Label or Button is max(MinWidth, 10 per character of its text) wide, a HorizontalSlider max(MinWidth, 100);
//   each is max(MinHeight, 20) high; nothing stretches;
// - Button answers a mouse release inside it as GUI.Button does; HorizontalSlider returns the value under the
//   mouse x when the mouse is released inside it, else its value.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop }
    public enum EventType { Repaint = 7 }

    public class Event
    {
        static readonly Event repaint = new Event { type = EventType.Repaint };
        public EventType type;
        public static Event current { get { return repaint; } }
    }

    [System.Serializable] public class GUIStyle { public int fontSize; }
    public class GUILayoutOption
    {
        internal bool isWidth;
        internal float value;
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
        public GUIStyle textArea = new GUIStyle();

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            if (!styles.TryGetValue(styleName, out style)) styles[styleName] = style = new GUIStyle();
            return style;
        }
    }

    public class GUIText : Behaviour { public string text = ""; }

    public static class GUI
    {
        static GUISkin skinSet, defaultSkin;
        // A group's offset on screen and its layout cursor.
        internal sealed class Group { public Vector2 offset, at; public bool row; public float rowLeft, rowHeight; }
        static readonly Stack<Group> groups = new Stack<Group>();
        static Group top = new Group();
        static string focused = "";

        public static Color color = Color.white;
        public static int depth;
        public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
        public static GUISkin skin { get { return skinSet ?? defaultSkin ?? (defaultSkin = new GUISkin()); } set { skinSet = value; } }

        internal static void Reset()
        {
            skinSet = defaultSkin = null; groups.Clear();
            focused = "";
            color = Color.white; depth = 0; matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
        }

        internal static void BeginOnGUI() { top = new Group(); }
        internal static Group Current { get { return groups.Count > 0 ? groups.Peek() : top; } }

        // The mouse in GUI coordinates of the current group.
        internal static Vector2 Mouse()
        {
            Vector2 offset = Current.offset;
            Vector3 mouse = Input.mousePosition;
            return new Vector2(mouse.x - offset.x, Screen.height - mouse.y - offset.y);
        }

        internal static bool Clicked(Rect position)
        {
            return Input.GetMouseButtonUp(0) && position.Contains(Mouse());
        }

        public static void BeginGroup(Rect position)
        {
            Vector2 offset = Current.offset;
            groups.Push(new Group { offset = new Vector2(offset.x + position.x, offset.y + position.y) });
        }
        public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }

        public static bool Button(Rect position, string text) { return Clicked(position); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position); }
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, Texture image) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static string TextArea(Rect position, string text, GUIStyle style) { return text; }
        public static string PasswordField(Rect position, string password, char maskChar) { return password; }

        public static void SetNextControlName(string name) { }
        public static string GetNameOfFocusedControl() { return focused; }
        public static void FocusControl(string name) { focused = name; }
    }

    public static class GUILayout
    {
        const float CharWidth = 10f, SliderWidth = 100f, DefaultHeight = 20f;

        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption { isWidth = true, value = minWidth }; }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption { value = minHeight }; }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
            GUI.Group g = GUI.Current;
            g.row = true; g.rowLeft = g.at.x; g.rowHeight = 0f;
        }
        public static void EndHorizontal()
        {
            GUI.Group g = GUI.Current;
            g.row = false; g.at = new Vector2(g.rowLeft, g.at.y + g.rowHeight);
        }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }

        public static void Label(string text, params GUILayoutOption[] options) { Place(CharWidth * text.Length, options); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(Place(CharWidth * text.Length, options)); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(text, options); }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            Rect r = Place(SliderWidth, options);
            return GUI.Clicked(r) ? Mathf.Lerp(leftValue, rightValue, (GUI.Mouse().x - r.x) / r.width) : value;
        }

        // The next control's rect at the cursor; the cursor moves past it.
        static Rect Place(float width, GUILayoutOption[] options)
        {
            float height = DefaultHeight;
            foreach (GUILayoutOption o in options)
            {
                if (o.isWidth) width = Mathf.Max(width, o.value);
                else height = Mathf.Max(height, o.value);
            }
            GUI.Group g = GUI.Current;
            var r = new Rect(g.at.x, g.at.y, width, height);
            if (g.row) { g.at.x += width; g.rowHeight = Mathf.Max(g.rowHeight, height); }
            else g.at.y += height;
            return r;
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }
}
