using System;

namespace BrabeZa.Utils.Reactive
{
    /// <summary>
    /// An observable that also holds the last value it produced.
    /// </summary>
    public interface IValueObservable<out T> : IObservable<T>
    {
        T Value { get; }
    }
}
