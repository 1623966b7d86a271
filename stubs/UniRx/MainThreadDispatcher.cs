// Stand-in for UniRx: MainThreadDispatcher and Scheduler.MainThread, which run work and timers on the frame loop in game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    // Created on demand and kept across scenes; its Update runs the posted work and the timers that are due.
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        private sealed class Work
        {
            public float Due;
            public float Elapsed;
            public Action Action;
        }

        private static readonly List<Work> _work = new List<Work>();
        private static MainThreadDispatcher _instance;

        // Thread-safe: runs the action at the next frame.
        public static void Post(Action<object> action, object state)
        {
            Add(TimeSpan.Zero, () => action(state));
        }

        internal static void Add(TimeSpan due, Action action)
        {
            lock (_work)
            {
                _work.Add(new Work { Due = (float)due.TotalSeconds, Action = action });
            }
            if (_instance == null)
            {
                Engine.Post(() => GetInstance());
            }
        }

        // Main thread only.
        internal static Coroutine Run(IEnumerator routine)
        {
            return GetInstance().StartCoroutine(routine);
        }

        private static MainThreadDispatcher GetInstance()
        {
            if (_instance == null)
            {
                var go = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<MainThreadDispatcher>();
            }
            return _instance;
        }

        private void Update()
        {
            float delta = Time.deltaTime;
            Work[] snapshot;
            lock (_work)
            {
                snapshot = _work.ToArray();
            }
            foreach (var work in snapshot)
            {
                work.Elapsed += delta;
                if (work.Elapsed < work.Due)
                {
                    continue;
                }
                lock (_work)
                {
                    _work.Remove(work);
                }
                try
                {
                    work.Action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }
        }
    }

    public static class Scheduler
    {
        public static readonly IScheduler MainThread = new MainThreadScheduler();

        private sealed class MainThreadScheduler : IScheduler
        {
            public DateTimeOffset Now
            {
                get { return DateTimeOffset.UnixEpoch.AddSeconds(Time.time); }
            }

            public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
            {
                return Schedule(state, TimeSpan.Zero, action);
            }

            public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
            {
                var cancel = new SingleAssignmentDisposable();
                MainThreadDispatcher.Add(dueTime, () =>
                {
                    if (!cancel.IsDisposed)
                    {
                        cancel.Disposable = action(this, state);
                    }
                });
                return cancel;
            }

            public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
            {
                return Schedule(state, dueTime - Now, action);
            }
        }
    }
}
