// Stand-in for the Unity engine: coroutines (yield null, WaitForSeconds on scaled time, nested IEnumerator,
// waiting on another Coroutine) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal bool finished;
        internal int lastStepFrame;
        internal double resumeAt = double.NaN;
        internal Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Add(routine);
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            running.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Step(Coroutine c)
        {
            c.lastStepFrame = Time.frameCount;
            c.resumeAt = double.NaN;
            c.waitingFor = null;
            while (!c.finished)
            {
                IEnumerator top = c.stack[c.stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    c.finished = true;
                    Lifecycle.Report(e);
                    return;
                }
                if (c.finished) return;
                if (!moved)
                {
                    c.stack.RemoveAt(c.stack.Count - 1);
                    if (c.stack.Count == 0)
                    {
                        c.finished = true;
                        ResumeWaiters(c);
                    }
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    c.stack.Add(nested);
                    continue;
                }
                WaitForSeconds wait = yielded as WaitForSeconds;
                if (wait != null)
                {
                    c.resumeAt = Time.timeD + wait.seconds;
                    return;
                }
                Coroutine other = yielded as Coroutine;
                if (other != null)
                {
                    if (other.finished) continue;
                    c.waitingFor = other;
                    return;
                }
                return; // null or anything else: the next frame
            }
        }

        // A coroutine that yielded this one goes on as soon as it ends.
        static void ResumeWaiters(Coroutine done)
        {
            // Every coroutine waiting on the finished one is resumed. Unity lets only one
            // coroutine wait on a given Coroutine and reports an error for a second.
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.finished && ReferenceEquals(c.waitingFor, done)) Step(c);
            }
        }

        // Each frame, after Update: resume the coroutines whose wait is over.
        internal static void Tick()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.finished || c.lastStepFrame >= Time.frameCount) continue;
                if (c.waitingFor != null && !c.waitingFor.finished) continue;
                if (!double.IsNaN(c.resumeAt) && Time.timeD < c.resumeAt - 1e-6) continue;
                Step(c);
            }
            running.RemoveAll(c => c.finished);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine c)
        {
            if (c != null && ReferenceEquals(c.owner, owner)) c.finished = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
            {
                if (ReferenceEquals(c.owner, owner)) c.finished = true;
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running) c.finished = true;
            running.Clear();
        }
    }
}
