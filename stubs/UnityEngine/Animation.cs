// Stand-in for the Unity engine: legacy Animation and Animator. Nothing moves; a played state runs for its
// length / speed (length 1 s unless set) in game time, then stops, so isPlaying and time read back like Unity's.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        internal float start = -1f;
        public float length = 1f, speed = 1f;
        internal bool running { get { return start >= 0f && (speed == 0f || Time.time - start < length / Mathf.Abs(speed)); } }
        public float time
        {
            get { return running ? (Time.time - start) * speed : 0f; }
            set { if (start >= 0f) start = Time.time - (speed == 0f ? 0f : value / speed); }
        }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                // Any name gets a state here, made on first use; Unity gives null for a clip the
                // component does not have.
                if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState();
                return state;
            }
        }

        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.running) return true; return false; } }
        public bool IsPlaying(string name) { return this[name].running; }

        public bool Play() { return Play(""); }
        public bool Play(string name)
        {
            Stop();
            this[name].start = Time.time;
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        /// <summary>
        /// The fade length is ignored, so the state starts at once, where Unity blends over
        /// fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }

        public AnimationState PlayQueued(string name)
        {
            float end = Time.time;
            foreach (AnimationState s in states.Values)
                if (s.running && s.speed != 0f) end = Mathf.Max(end, s.start + s.length / Mathf.Abs(s.speed));
            AnimationState state = this[name];
            state.start = end;
            return state;
        }

        public void Stop() { foreach (AnimationState s in states.Values) s.start = -1f; }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
        public void SetTrigger(string name) { }
    }
}
