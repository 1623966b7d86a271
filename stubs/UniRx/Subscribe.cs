// Stand-in for UniRx: ObservableExtensions.Subscribe with actions. It sits in the global namespace so that it is
// found before System.Reactive's System.ObservableExtensions (no ambiguity where a script imports both System
// and UniRx) and also where a script imports UniRx without System, as UniRx allows.
using System;

public static class UniRxObservableExtensions
{
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
    {
        return System.ObservableExtensions.Subscribe(source, onNext);
    }

    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
    {
        return System.ObservableExtensions.Subscribe(source, onNext, onError);
    }
}
