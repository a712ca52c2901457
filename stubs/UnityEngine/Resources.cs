// Stand-in for the Unity engine: Resources and TextAsset. Load finds, in order, a prefab or object the host
// registered under the path (Host.RegisterPrefab), a data file under the Resources root with that path and any
// extension (-> TextAsset), a blank placeholder for an art type asked for (texture, sprite, audio clip, material), else null.
// The Resources root: env var UNITY_RESOURCES, else the first src/Resources found walking up from the current
// directory or from the program's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public byte[] bytes { get { return m_bytes; } }
        public string text
        {
            get
            {
                int bom = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, bom, m_bytes.Length - bom);
            }
        }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] artTypes = { "Texture", "Texture2D", "Sprite", "AudioClip", "Material" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string key = Host.NormalizeResourcePath(path);
            if (Host.prefabs.TryGetValue(key, out var obj) && obj != null)
            {
                if (type.IsInstanceOfType(obj)) return obj;
                if (obj is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(key);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (artTypes.Contains(type.Name) && !type.IsAbstract)
            {
                var placeholder = (Object)Object.CreateLike(type);
                placeholder.name = key.Split('/').Last();
                return placeholder;
            }
            return null;
        }

        static string FindFile(string key)
        {
            string root = Host.ResourcesRoot;
            if (root == null || key == "") return null;
            string dir = Path.GetDirectoryName(Path.Combine(root, key));
            string stem = Path.GetFileName(key);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta") && !f.EndsWith(".cs"))
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f).FirstOrDefault();
        }
    }

    public static partial class Host
    {
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static string resourcesRoot;
        static bool resourcesRootSearched;

        // A registered GameObject becomes an asset like a prefab: out of the scene, never active in the hierarchy (no
        // messages, not found by Find), kept across scene loads; register it before adding components so none wakes.
        // Instantiate gives active, live copies.
        public static void RegisterPrefab(string path, Object prefab)
        {
            prefabs[NormalizeResourcePath(path)] = prefab;
            (prefab as GameObject ?? (prefab as Component)?.gameObject)?.MakeAsset();
        }

        internal static string NormalizeResourcePath(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim().Trim('/');
        }

        static void ResetResources()
        {
            prefabs.Clear();
            resourcesRoot = null;
            resourcesRootSearched = false;
        }

        internal static string ResourcesRoot
        {
            get
            {
                if (resourcesRootSearched) return resourcesRoot;
                resourcesRootSearched = true;
                string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
                if (!string.IsNullOrEmpty(env)) return resourcesRoot = env;
                foreach (var start in new[] { Directory.GetCurrentDirectory(), AppDomain.CurrentDomain.BaseDirectory })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    {
                        string candidate = Path.Combine(d.FullName, "src", "Resources");
                        if (Directory.Exists(candidate)) return resourcesRoot = candidate;
                    }
                return null;
            }
        }
    }
}
