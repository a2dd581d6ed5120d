/*
 * Wraps an observable and keeps its latest value in Value, which stays default(T) until the source
 * first emits. The constructor's subscription is never disposed, and each Subscribe call adds a
 * separate subscription to the source.
 */
using System;

namespace BrabeZa.Utils.Reactive
{
    public class ValueObservable<T> : IValueObservable<T>
    {
        private readonly IObservable<T> _observable;

        public ValueObservable(IObservable<T> observable)
        {
            _observable = observable ?? throw new ArgumentNullException(nameof(observable));
            _observable.Subscribe(x => Value = x);
        }

        public T Value { get; private set; }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _observable.Subscribe(observer);
        }
    }
}
