// Stand-in for the Unity engine: scenes. The host registers each scene by name with a builder that creates its
// GameObjects (build index = registration order); a load happens at the end of the frame: the last scene's root
// objects are destroyed (but those marked DontDestroyOnLoad), the builder runs, then sceneLoaded/activeSceneChanged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_handle;
        internal string m_name;
        internal int m_buildIndex;

        /// <summary>
        /// name gives back the whole key the scene was registered under, folder part included, so a
        /// key written as a path comes back as that path; Unity's Scene.name holds only the scene's
        /// own name, without its path.
        /// </summary>
        public string name { get { return m_name; } }
        public int buildIndex { get { return m_buildIndex; } }
        /// <summary>
        /// A handle never goes back to zero, so a Scene that a Single load has replaced still
        /// reports valid here; Unity's IsValid turns false once that scene is unloaded.
        /// </summary>
        public bool IsValid() { return m_handle != 0; }
        public static bool operator ==(Scene a, Scene b) { return a.m_handle == b.m_handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_handle != b.m_handle; }
        public override bool Equals(object o) { return o is Scene s && s.m_handle == m_handle; }
        public override int GetHashCode() { return m_handle; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return Host.activeScene; }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadSceneAsync(sceneBuildIndex, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Host.RequestLoad(Host.scenes.FindIndex(s => s.Key == sceneName || s.Key.EndsWith("/" + sceneName)), sceneName, mode);
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            return Host.RequestLoad(sceneBuildIndex, "#" + sceneBuildIndex, mode);
        }

        internal static void Raise(Scene loaded, LoadSceneMode mode, Scene oldActive)
        {
            sceneLoaded?.Invoke(loaded, mode);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(oldActive, loaded);
        }

        internal static void ClearEvents() { sceneLoaded = null; activeSceneChanged = null; }
    }
}

namespace UnityEngine
{
    public static partial class Host
    {
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static int nextSceneHandle;
        internal static Scene activeScene = NewScene("", -1), ddolScene = NewScene("DontDestroyOnLoad", -1);

        sealed class SceneLoad { public int index; public LoadSceneMode mode; public AsyncOperation op; }
        static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();

        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        static void ResetScenes()
        {
            scenes.Clear(); pendingLoads.Clear();
            SceneManager.ClearEvents();
            activeScene = NewScene("", -1);
            ddolScene = NewScene("DontDestroyOnLoad", -1);
        }

        static Scene NewScene(string name, int index)
        {
            return new Scene { m_handle = ++nextSceneHandle, m_name = name, m_buildIndex = index };
        }

        internal static AsyncOperation RequestLoad(int index, string what, LoadSceneMode mode)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation { m_progress = 0.9f };
            pendingLoads.Add(new SceneLoad { index = index, mode = mode, op = op });
            return op;
        }

        static void RunSceneLoads()
        {
            foreach (var load in pendingLoads.ToArray())
            {
                pendingLoads.Remove(load);
                Scene old = activeScene;
                if (load.mode == LoadSceneMode.Single)
                {
                    foreach (var go in gameObjects.Where(g => g.transform.parent == null && g.m_scene != ddolScene).ToArray())
                        go.DestroyTree();
                    pendingDestroys.RemoveAll(d => d.Key == null);
                }
                Scene s = NewScene(scenes[load.index].Key, load.index);
                activeScene = s;
                levelLoadTime = time;
                try { scenes[load.index].Value(); }
                catch (Exception e) { Debug.LogException(e); }
                if (load.mode == LoadSceneMode.Additive) activeScene = old;
                SceneManager.Raise(s, load.mode, old);
                load.op.Finish();
            }
        }
    }
}
