// Stand-in for the Unity engine: Debug. Messages print to the console and are appended to Host.Logs
// (warnings prefixed "Warning: ", errors "Error: ", exceptions "Exception: "); drawing does nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {

        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context is ignored; Unity uses it to highlight that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        public static void LogException(Exception exception, Object context) { Write("Exception: ", exception); }

        /// <summary>
        /// Nothing is drawn, unlike in Unity's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            Host.Logs.Add(line);
            Console.WriteLine(line);
        }
    }
}
