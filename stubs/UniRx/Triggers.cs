// Stand-in for UniRx.Triggers: ObservableDestroyTrigger and OnDestroyAsObservable.
using System;
using System.Reactive;
using System.Reactive.Subjects;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx.Triggers
{
    // Publishes Unit and completes when its GameObject is destroyed.
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        private readonly Subject<Unit> _onDestroy = new Subject<Unit>();
        private bool _calledDestroy;

        public IObservable<Unit> OnDestroyAsObservable()
        {
            return _calledDestroy ? Rx.Return(Unit.Default) : _onDestroy;
        }

        private void OnDestroy()
        {
            if (_calledDestroy)
            {
                return;
            }
            _calledDestroy = true;
            _onDestroy.OnNext(Unit.Default);
            _onDestroy.OnCompleted();
        }
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
        {
            if (gameObject == null)
            {
                return Rx.Return(Unit.Default);
            }
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            }
            return trigger.OnDestroyAsObservable();
        }

        public static IObservable<Unit> OnDestroyAsObservable(this Component component)
        {
            if (component == null)
            {
                return Rx.Return(Unit.Default);
            }
            return component.gameObject.OnDestroyAsObservable();
        }
    }
}
