// Stand-in for UniRx: ReactiveProperty<T> and its typed forms (a value that publishes its changes).
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace UniRx
{
    // Subscribers get the current value at once, then every change; setting an equal value publishes nothing.
    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        private readonly BehaviorSubject<T> _subject;
        private T _value;

        public ReactiveProperty()
        {
            _subject = new BehaviorSubject<T>(default(T));
        }

        public T Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                {
                    return;
                }
                _value = value;
                _subject.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _subject.Subscribe(observer);
        }

        public void Dispose()
        {
            _subject.OnCompleted();
        }

        public override string ToString()
        {
            return _value == null ? "(null)" : _value.ToString();
        }
    }

    public class IntReactiveProperty : ReactiveProperty<int>
    {
    }

    public class LongReactiveProperty : ReactiveProperty<long>
    {
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
    }

    public class StringReactiveProperty : ReactiveProperty<string>
    {
    }
}
