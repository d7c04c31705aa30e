// Stand-in for UnityEngine's Coroutine and the yield instructions (the engine is not here): a coroutine resumes
// after Update each frame once what it yielded is done (null and other values: the next frame; WaitForSeconds:
// scaled time; a Coroutine or nested IEnumerator: its end; AsyncOperation: isDone; CustomYieldInstruction:
// keepWaiting false), or at the end of the frame for WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        /// The wait starts at the first check (made when it is yielded) and restarts once it has ended.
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

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        internal bool additive, now;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        float until;
        int frame;

        internal void Next()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogError(e);
                return;
            }
            wait = routine.Current;
            frame = Time.frameCount;
            if (wait is IEnumerator nested) wait = owner.StartCoroutine(nested);
            else if (wait is WaitForSeconds w) until = Time.time + w.seconds;
            else if (wait is CustomYieldInstruction y) _ = y.keepWaiting;
        }

        bool Ready(bool endOfFrame)
        {
            if (done || (wait is WaitForEndOfFrame) != endOfFrame) return false;
            if (endOfFrame) return true;
            if (frame >= Time.frameCount) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= until;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        /// Resumes, once each, the coroutines whose wait is over: after Update, or at the end of the frame.
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in all.ToArray())
            {
                if (!c.owner) c.done = true;
                else if (c.Ready(endOfFrame)) c.Next();
            }
            all.RemoveAll(c => c.done);
        }
    }
}
