// Stand-in for the Unity engine: Time, driven by Host.Step (each frame lasts Host.FrameTime unscaled seconds).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Host.inFixedUpdate ? Host.fixedDeltaTime : Host.deltaTime; } }
        /// <summary>
        /// smoothDeltaTime is plain deltaTime here, while Unity returns a value smoothed over
        /// recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float time { get { return Host.time; } }
        public static float timeSinceLevelLoad { get { return Host.time - Host.levelLoadTime; } }
        public static float timeScale
        {
            get { return Host.timeScale; }
            set { Host.timeScale = value < 0f ? 0f : value; }
        }
        public static float unscaledDeltaTime { get { return Host.unscaledDeltaTime; } }
        public static float unscaledTime { get { return Host.unscaledTime; } }
        public static float realtimeSinceStartup { get { return Host.unscaledTime; } }
        public static float fixedDeltaTime { get { return Host.fixedDeltaTime; } set { Host.fixedDeltaTime = value; } }
        public static int frameCount { get { return Host.frameCount; } }
    }
}
