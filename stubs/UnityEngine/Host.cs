// Stand-in for the Unity engine: Host, the stand-in-only entry a test or the example uses to play Unity's part:
// reset the engine, register scenes and prefabs, step frames, pause the application, and read the log,
// the opened URLs and whether the game asked to quit. Not a Unity type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        public const float DefaultFrameTime = 1f / 30f;
        public static float FrameTime = DefaultFrameTime;
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;

        // engine state
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static float time, unscaledTime, deltaTime, unscaledDeltaTime, levelLoadTime;
        internal static float timeScale = 1f, fixedDeltaTime = 0.02f;
        internal static int frameCount;
        internal static bool inFixedUpdate;
        internal static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin");

        static partial void ResetInput();
        static partial void ResetPlatform();

        // A fresh engine: every object dropped without messages, all registrations, timers and logs cleared,
        // PlayerPrefs read back from the given folder.
        public static void Reset(string persistentDataPath)
        {
            foreach (var go in gameObjects.ToArray())
            {
                go.m_destroyed = true;
                foreach (var c in go.m_components) c.m_destroyed = true;
            }
            gameObjects.Clear(); behaviours.Clear(); pendingStarts.Clear(); pendingDestroys.Clear();
            coroutines.Clear(); invokes.Clear();
            Logs.Clear(); OpenedUrls.Clear(); QuitRequested = false;
            FrameTime = DefaultFrameTime;
            time = unscaledTime = deltaTime = unscaledDeltaTime = levelLoadTime = 0f;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; inFixedUpdate = false;
            Application.targetFrameRate = -1;
            Host.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            ResetScenes();
            ResetResources();
            PlayerPrefs.Load();
            ResetInput();
            ResetPlatform();
        }

        // One frame: Start for new behaviours, FixedUpdate, Update, coroutines and invokes, LateUpdate, OnGUI,
        // end-of-frame coroutines, the destroys due, a pending scene load.
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) StepFrame();
        }

        public static bool RunUntil(Func<bool> condition, int maxFrames = 1000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                StepFrame();
            }
            return condition();
        }

        public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }

        static void SendToAll(string message, bool value)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.m_destroyed && mb.gameObject.activeInHierarchy && Messages.Has(mb, message)) Messages.Call(mb, message, value);
        }

        static void StepFrame()
        {
            unscaledDeltaTime = FrameTime;
            deltaTime = FrameTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;

            RunStarts();
            // FixedUpdate and its coroutines run exactly once in each frame in which timeScale is
            // above zero, whatever fixedDeltaTime is; Unity runs as many fixed steps per frame as
            // fit the elapsed time, which can be zero or several.
            if (timeScale > 0f)
            {
                inFixedUpdate = true;
                try { CallAll("FixedUpdate"); } finally { inFixedUpdate = false; }
                RunCoroutines(Coroutine.Phase.Fixed);
            }
            RunStarts();
            CallAll("Update");
            RunCoroutines(Coroutine.Phase.Update);
            RunInvokes();
            CallAll("LateUpdate");
            // OnGUI is called once per frame here, whereas Unity calls it for each GUI event, such
            // as layout and repaint, which is usually several times a frame.
            CallAll("OnGUI");
            RunCoroutines(Coroutine.Phase.EndOfFrame);
            RunDestroys();
            RunSceneLoads();
            frameCount++;
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                var list = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (var mb in list)
                    if (!mb.m_destroyed && mb.isActiveAndEnabled) mb.DoStart();
            }
        }

        // As in Unity, a behaviour enabled during a pass (say by another's Update) gets that message from the next frame on.
        static void CallAll(string message)
        {
            foreach (var mb in behaviours.Where(b => b.m_enabled && b.gameObject.activeInHierarchy).ToArray())
                if (mb.m_started && !mb.m_destroyed && mb.m_enabled && mb.gameObject.activeInHierarchy && Messages.Has(mb, message))
                {
                    if (message == "OnGUI") GUI.BeginOnGUI();
                    Messages.Call(mb, message);
                }
        }

        static void RunDestroys()
        {
            var due = pendingDestroys.Where(d => d.Value <= time).ToArray();
            pendingDestroys.RemoveAll(d => d.Value <= time);
            foreach (var d in due) Object.DestroyNow(d.Key);
        }

        // ---- invoke ----
        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }
        internal static readonly List<Invocation> invokes = new List<Invocation>();

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                for (int n = 0; n < 100 && invokes.Contains(inv) && inv.due <= time; n++)
                {
                    if (inv.owner.m_destroyed) { invokes.Remove(inv); break; }
                    if (inv.repeat < 0f) invokes.Remove(inv);
                    else inv.due += Math.Max(inv.repeat, FrameTime * timeScale);
                    if (Messages.Find(inv.owner.GetType(), inv.method, 0) == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                        invokes.Remove(inv);
                        break;
                    }
                    Messages.Call(inv.owner, inv.method);
                }
            }
        }
    }
}
