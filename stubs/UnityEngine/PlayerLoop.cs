// Stand-in for Unity's player loop, Time and coroutines (Unity engine). A frame moves Time by a fixed
// step, then runs Start, FixedUpdate, Update, the frame hooks (tweens, observables), coroutines,
// LateUpdate and what is due (Invoke, Destroy with a delay). Nothing sleeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class Due { public float at; public Action action; public object owner; public string key; }
        static readonly List<Due> due = new List<Due>();

        /// <summary>Runs once a frame after the scripts' Update (DOTween and UniRx hang on it).</summary>
        public static event Action Frame;

        /// <summary>Steps the given number of frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) StepOne();
        }

        /// <summary>Steps frames until the given number of game seconds has passed.</summary>
        public static void Wait(float seconds) => Step(Mathf.CeilToInt(seconds / Time.deltaTime));

        static void StepOne()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            foreach (var mb in Running())
                if (!mb.started) { mb.started = true; Lifecycle.Call(mb, "Start"); }
            // Exactly one FixedUpdate per frame in this stub, unlike Unity, which runs FixedUpdate
            // as many times as fixedDeltaTime steps fit in the elapsed time, and possibly not at
            // all in a frame.
            foreach (var mb in Running()) Lifecycle.Call(mb, "FixedUpdate");
            foreach (var mb in Running()) Lifecycle.Call(mb, "Update");
            Guard(() => Frame?.Invoke());
            foreach (var mb in Lifecycle.Behaviours.ToList())
                foreach (var co in mb.coroutines.ToList()) co.Tick();
            foreach (var mb in Running()) Lifecycle.Call(mb, "LateUpdate");
            foreach (var d in due.Where(d => d.at <= Time.time + 1e-5f).ToList())
            {
                due.Remove(d);
                Guard(d.action);
            }
        }

        static List<MonoBehaviour> Running() => Lifecycle.Behaviours.Where(mb => !mb.destroyed && mb.isActiveAndEnabled).ToList();

        static void Guard(Action a)
        {
            try { a?.Invoke(); }
            catch (Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException t ? t.InnerException : e); }
        }

        internal static void Schedule(float at, Action action, object owner = null, string key = null) =>
            due.Add(new Due { at = at, action = action, owner = owner, key = key });
        internal static void Cancel(object owner, string key) => due.RemoveAll(d => d.owner == owner && (key == null || d.key == key));
        internal static bool IsScheduled(object owner, string key) => due.Any(d => d.owner == owner && d.key == key);

        /// <summary>A fresh start, as a new launch: destroys every object in the scene, clears what is due
        /// and forgets the signed-in player.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.Live.Where(g => g.transform.parent == null).ToList()) go.DestroyTree();
            due.Clear();
            Playback.Clear();
            PlayerIdentity.PlayerIdentityManager.Forget();
            Lifecycle.Behaviours.Clear();
            Time.time = 0;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 in this stub, whatever timeScale is, unlike Unity, where deltaTime is the
        /// measured time of the last frame scaled by timeScale.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime => deltaTime;
        public static float timeScale { get; set; } = 1;
        public static float time { get; internal set; }
        /// <summary>
        /// Game time here, so it stops and scales with it, unlike Unity, where realtimeSinceStartup
        /// is real time and does not depend on timeScale.
        /// </summary>
        public static float realtimeSinceStartup => time;
        public static float unscaledTime => time;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float resumeAt;
        object waitingOn;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            methodName = routine?.GetType().Name.Split('>')[0].TrimStart('<');
            if (routine != null) stack.Push(routine);
            else done = true;
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal void Tick()
        {
            if (done) return;
            if (Time.time + 1e-5f < resumeAt) return;
            if (waitingOn is Coroutine c && !c.done) return;
            if (waitingOn is AsyncOperation op && !op.isDone) return;
            MoveNext();
        }

        internal void MoveNext()
        {
            waitingOn = null;
            resumeAt = 0;
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: resumeAt = Time.time + w.seconds; return;
                    case IEnumerator inner: stack.Push(inner); continue;
                    default: waitingOn = top.Current; return;
                }
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected internal set; }
        /// <summary>
        /// Only 0 or 1 here, unlike Unity, which reports progress in between while an operation
        /// runs.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public bool allowSceneActivation = true;
        public event Action<AsyncOperation> completed;
        protected internal void Complete()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }
}
