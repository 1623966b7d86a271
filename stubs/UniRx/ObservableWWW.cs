// Stand-in for UniRx: ObservableWWW (requests through UnityEngine.WWW, polled on the frame loop) and WWWErrorException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class ObservableWWW
    {
        public static IObservable<string> Get(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return Fetch(() => MakeGet(url, headers), progress, www => www.text);
        }

        public static IObservable<byte[]> GetAndGetBytes(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return Fetch(() => MakeGet(url, headers), progress, www => www.bytes);
        }

        public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return Fetch(() => MakeGet(url, headers), progress, www => www);
        }

        public static IObservable<WWW> PostWWW(string url, WWWForm content, IProgress<float> progress = null)
        {
            return Fetch(() => new WWW(url, content), progress, www => www);
        }

        private static WWW MakeGet(string url, Dictionary<string, string> headers)
        {
            return headers == null ? new WWW(url) : new WWW(url, null, headers);
        }

        // The request starts when subscribed; progress is reported each frame; an error gives a WWWErrorException.
        private static IObservable<T> Fetch<T>(Func<WWW> create, IProgress<float> progress, Func<WWW, T> result)
        {
            return Rx.Create<T>(observer =>
            {
                var cancel = new BooleanDisposable();
                MainThreadDispatcher.Run(Poll(create(), progress, result, observer, cancel));
                return cancel;
            });
        }

        private static IEnumerator Poll<T>(WWW www, IProgress<float> progress, Func<WWW, T> result, IObserver<T> observer, BooleanDisposable cancel)
        {
            while (!www.isDone)
            {
                if (progress != null)
                {
                    progress.Report(www.progress);
                }
                yield return null;
                if (cancel.IsDisposed)
                {
                    yield break;
                }
            }
            if (cancel.IsDisposed)
            {
                yield break;
            }
            if (progress != null)
            {
                progress.Report(www.progress);
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                observer.OnError(new WWWErrorException(www));
                yield break;
            }
            observer.OnNext(result(www));
            observer.OnCompleted();
        }
    }

    public class WWWErrorException : Exception
    {
        public WWWErrorException(WWW www)
            : base(www.error)
        {
            RawErrorMessage = www.error;
            WWW = www;
        }

        public string RawErrorMessage { get; private set; }

        public WWW WWW { get; private set; }
    }
}
