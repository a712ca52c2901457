// Stand-in for the Unity engine: audio. Nothing is heard; a source keeps its clip, volume and playing state.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioListener : Behaviour
    {
        static float vol = 1f;
        public static float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
        internal static void Reset() { vol = 1f; }
    }

    public class AudioSource : Behaviour
    {
        float vol = 1f;
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
}
