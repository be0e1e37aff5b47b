// Stand-in for UniRx (Reactive Extensions for Unity, neuecc): the observables the game uses, on the
// frame loop: EveryUpdate (the frame count, once a frame), Timer (once, after a span of game time),
// First, Subscribe, and AddTo, which disposes a subscription when a component is destroyed.
using System;
using System.Collections.Generic;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        /// <summary>
        /// Emits Time.frameCount each frame, unlike UniRx, whose EveryUpdate counts up from 0 from
        /// the moment of subscription.
        /// </summary>
        public static IObservable<long> EveryUpdate() => new Source<long>(o => new FrameSubscription(_ => o.OnNext(Time.frameCount)));

        public static IObservable<long> Timer(TimeSpan dueTime) => new Source<long>(o =>
        {
            var at = Time.time + (float)dueTime.TotalSeconds;
            return new FrameSubscription(s =>
            {
                if (Time.time + 1e-5f < at) return;
                s.Dispose();
                o.OnNext(0);
                o.OnCompleted();
            });
        });

        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate) => new Source<T>(o =>
        {
            IDisposable subscription = null;
            bool done = false;
            // A source that completes without a matching value ends nothing here, unlike UniRx's
            // First, which then calls OnError.
            subscription = source.Subscribe(v =>
            {
                if (done || !predicate(v)) return;
                done = true;
                subscription?.Dispose();
                o.OnNext(v);
                o.OnCompleted();
            });
            if (done) subscription.Dispose();
            return subscription;
        });

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext));

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (!component) { disposable.Dispose(); return disposable; }
            var trigger = component.GetComponent<ObservableDestroyTrigger>() ?? component.gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.disposables.Add(disposable);
            return disposable;
        }

        sealed class Source<T> : IObservable<T>
        {
            readonly Func<IObserver<T>, IDisposable> subscribe;
            public Source(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
            public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> onNext;
            public Observer(Action<T> onNext) { this.onNext = onNext; }
            public void OnNext(T value) => onNext(value);
            /// <summary>
            /// Logs the error, unlike UniRx's Subscribe(onNext), which rethrows it.
            /// </summary>
            public void OnError(Exception error) => Debug.LogException(error);
            public void OnCompleted() { }
        }

        /// <summary>Runs its work once a frame until it is disposed.</summary>
        sealed class FrameSubscription : IDisposable, IFrameStep
        {
            readonly Action<FrameSubscription> work;
            bool disposed;
            public FrameSubscription(Action<FrameSubscription> work)
            {
                this.work = work;
                Playback.Add(this);
            }
            public void Dispose() => disposed = true;
            bool IFrameStep.Step()
            {
                if (!disposed) work(this);
                return !disposed;
            }
        }
    }
}

namespace UniRx.Triggers
{
    /// <summary>Disposes what was added to it when its object is destroyed.</summary>
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        [NonSerialized] internal List<IDisposable> disposables = new List<IDisposable>();
        void OnDestroy() => disposables.ForEach(d => d.Dispose());
    }
}
