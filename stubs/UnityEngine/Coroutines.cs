// Stand-in for the Unity engine: coroutines and their yield instructions. A coroutine runs at once up to its first
// yield, then resumes where Unity would: next frame (null or any value), after WaitForSeconds of scaled time,
// WaitForSecondsRealtime, at the end of the frame, after FixedUpdate, when a Coroutine or AsyncOperation is done;
// a yielded IEnumerator (CustomYieldInstruction, WWW...) runs nested.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1f;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        internal float m_progress;
        public bool isDone { get { return m_done; } }
        public float progress { get { return m_progress; } }

        internal void Finish()
        {
            m_done = true;
            m_progress = 1f;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }

        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Phase phase;
        internal Func<bool> ready;
    }

    public static partial class Host
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null."); return null; }
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c) { c.done = true; coroutines.Remove(c); }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && (match == null || match(c))).ToArray())
                StopCoroutine(c);
        }

        // Resumes the coroutines of one phase whose wait is over (snapshot: those that yield again wait for the next turn).
        internal static void RunCoroutines(Coroutine.Phase phase)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.phase == phase && c.ready()) Advance(c);
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.m_destroyed) { StopCoroutine(c); return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); StopCoroutine(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { StopCoroutine(c); return; }
                    continue;
                }
                if (Wait(c, top.Current)) return;
            }
        }

        // Sets what the coroutine waits for; false when the yielded value is an IEnumerator now run nested.
        static bool Wait(Coroutine c, object y)
        {
            int frame = frameCount;
            c.phase = Coroutine.Phase.Update;
            switch (y)
            {
                case WaitForSeconds w:
                    float until = time + w.m_Seconds;
                    c.ready = () => frameCount > frame && time >= until;
                    return true;
                case WaitForEndOfFrame _:
                    c.phase = Coroutine.Phase.EndOfFrame; c.ready = () => true;
                    return true;
                case WaitForFixedUpdate _:
                    c.phase = Coroutine.Phase.Fixed; c.ready = () => frameCount > frame;
                    return true;
                case Coroutine other:
                    c.ready = () => other.done;
                    return true;
                case AsyncOperation op:
                    c.ready = () => op.isDone;
                    return true;
                case IEnumerator nested:
                    c.stack.Push(nested);
                    return false;
            }
            // An object that is neither a yield instruction nor an IEnumerator but has a bool
            // keepWaiting or isDone property is polled through that property here; Unity would
            // just resume the coroutine the next frame.
            PropertyInfo p = y?.GetType().GetProperty("keepWaiting") ?? y?.GetType().GetProperty("isDone");
            if (p != null && p.PropertyType == typeof(bool))
            {
                bool whileTrue = p.Name == "keepWaiting";
                c.ready = () => (bool)p.GetValue(y, null) != whileTrue;
                return true;
            }
            c.ready = () => frameCount > frame;
            return true;
        }
    }
}
