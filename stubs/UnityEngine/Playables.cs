// Stand-in for the Unity engine: the UnityEngine.Playables namespace, which the scripts only import.
namespace UnityEngine.Playables { internal static class PlayablesNamespace { } }
