// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn; GUI.Button answers a mouse release inside
// its rect (GUI coordinates: origin top-left, inside the current group); text fields return their text unchanged.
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
    public class GUILayoutOption { }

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
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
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

        static bool Clicked(Rect position)
        {
            if (!Input.GetMouseButtonUp(0)) return false;
            Vector2 offset = groups.Count > 0 ? groups.Peek() : Vector2.zero;
            Vector3 mouse = Input.mousePosition;
            return position.Contains(new Vector2(mouse.x - offset.x, Screen.height - mouse.y - offset.y));
        }

        public static void BeginGroup(Rect position)
        {
            Vector2 offset = groups.Count > 0 ? groups.Peek() : Vector2.zero;
            groups.Push(new Vector2(offset.x + position.x, offset.y + position.y));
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
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }
}
