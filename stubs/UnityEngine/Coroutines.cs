// Stand-in for Unity's coroutines: Coroutine, the yield instructions, and the scheduler the frame loop resumes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators (nested ones on top) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, atEndOfFrame;
        internal int resumeFrame;
        internal float resumeAt = float.NegativeInfinity;
        internal bool realtime;
        internal object waitFor;            // a Coroutine or AsyncOperation

        internal bool Ready
        {
            get
            {
                if (atEndOfFrame || Time.frameCount < resumeFrame) return false;
                if ((realtime ? Time.unscaledTime : Time.time) < resumeAt) return false;
                return waitFor switch { Coroutine c => c.done, AsyncOperation op => op.isDone, _ => true };
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>The coroutine scheduler: started coroutines run at once to their first yield, then are resumed by the frame loop.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Reset() => running.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.IsLive)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        static void Step(Coroutine c)
        {
            c.waitFor = null; c.resumeAt = float.NegativeInfinity; c.atEndOfFrame = false; c.realtime = false;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, c.owner); Finish(c); return; }
                if (c.done) return;     // stopped from inside
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) Finish(c);
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case WaitForSeconds w: c.resumeAt = Time.time + w.seconds; break;
                    case WaitForEndOfFrame _: c.atEndOfFrame = true; break;
                    case Coroutine other: c.waitFor = other; break;
                    case AsyncOperation op: c.waitFor = op; break;
                }
                c.resumeFrame = Time.frameCount + 1;
                return;
            }
        }

        static void Finish(Coroutine c) { c.done = true; running.Remove(c); }

        /// <summary>Resumes the coroutines that are ready (after Update), or those waiting for the end of the frame.</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (!c.owner.go.IsLive || c.owner.destroyed) { Finish(c); continue; }
                if (endOfFrame ? c.atEndOfFrame : c.Ready) Step(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine, IEnumerator enumerator)
        {
            foreach (var c in running.Where(c => (object)c.owner == owner && (c == routine || (enumerator != null && c.root == enumerator))).ToArray())
                Finish(c);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running.Where(c => (object)c.owner == owner).ToArray()) Finish(c);
        }
    }
}
