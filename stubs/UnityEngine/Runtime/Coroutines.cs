// Stand-in for the Unity engine (UnityEngine): coroutines and what they yield (run by Engine's frame loop), WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Coroutine holds the per-routine wait state that Engine's frame loop reads. The yield types
    /// only carry their data, and custom instructions are stepped as nested enumerators.
    /// </summary>
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal volatile bool done;
        internal int readyFrame;
        internal double until;
        internal bool atEndOfFrame;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction { }

    // Yielded as a nested enumerator: it waits one frame at a time while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting { get { return !predicate(); } }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;

        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    // A real HTTP GET on a background task.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool finished;
        string body = "";

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                // A failed request only leaves text empty, with no error reported, whereas Unity's
                // WWW sets its error string.
                try { body = await client.GetStringAsync(url); }
                catch (Exception) { body = ""; }
                finished = true;
            });
        }

        public bool isDone { get { return finished; } }
        public string text { get { return body; } }
        public override bool keepWaiting { get { return !finished; } }

        public void Dispose() { }
    }
}
