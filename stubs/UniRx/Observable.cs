// Stand-in for UniRx: the Observable factories and operators the scripts call, handing on to System.Reactive.
using System;
using System.Collections;
using System.Reactive;
using System.Reactive.Disposables;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        // Ticks 0, 1, 2... every period of game time, on the frame loop.
        public static IObservable<long> Interval(TimeSpan period)
        {
            return Rx.Interval(period, Scheduler.MainThread);
        }

        // Runs the action once dueTime of game time has passed, then publishes Unit.
        public static IObservable<Unit> Start(Action action, TimeSpan dueTime)
        {
            return Rx.Select(Rx.Timer(dueTime, Scheduler.MainThread), _ =>
            {
                action();
                return Unit.Default;
            });
        }

        // Runs the coroutine on the MainThreadDispatcher when subscribed; publishes Unit when it ends
        // (and at each yield if publishEveryYield), then completes. Disposing stops it at its next step.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false)
        {
            return Rx.Create<Unit>(observer =>
            {
                var cancel = new BooleanDisposable();
                MainThreadDispatcher.Run(Wrap(coroutine(), observer, cancel, publishEveryYield));
                return cancel;
            });
        }

        private static IEnumerator Wrap(IEnumerator inner, IObserver<Unit> observer, BooleanDisposable cancel, bool publishEveryYield)
        {
            while (!cancel.IsDisposed)
            {
                bool moved;
                try
                {
                    moved = inner.MoveNext();
                }
                catch (Exception e)
                {
                    observer.OnError(e);
                    yield break;
                }
                if (!moved)
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                    yield break;
                }
                if (publishEveryYield)
                {
                    observer.OnNext(Unit.Default);
                }
                yield return inner.Current;
            }
        }

        // Delivers each notification on the frame loop (at the next frame).
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return Rx.ObserveOn(source, Scheduler.MainThread);
        }

        public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError)
        {
            return Rx.Do(source, _ => { }, onError);
        }

        // The first value, then completion; an error if the source completes empty.
        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return Rx.FirstAsync(source);
        }
    }
}
