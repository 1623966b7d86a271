// Stand-in for UniRx: the UnityEngine.UI extensions (SubscribeToText, InputField.OnValueChangedAsObservable).
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text)
        {
            return System.ObservableExtensions.Subscribe(source, x => text.text = x == null ? null : x.ToString());
        }

        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text, Func<T, string> selector)
        {
            return System.ObservableExtensions.Subscribe(source, x => text.text = selector(x));
        }

        // Publishes the current text at once, then each change.
        public static IObservable<string> OnValueChangedAsObservable(this InputField inputField)
        {
            return Rx.Create<string>(observer =>
            {
                observer.OnNext(inputField.text);
                UnityAction<string> handler = observer.OnNext;
                inputField.onValueChanged.AddListener(handler);
                return System.Reactive.Disposables.Disposable.Create(() => inputField.onValueChanged.RemoveListener(handler));
            });
        }
    }
}
