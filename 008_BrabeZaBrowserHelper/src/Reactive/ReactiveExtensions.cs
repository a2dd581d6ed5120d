using System;
using System.Reactive.Subjects;

namespace BrabeZa.BrowserHelper.Reactive
{
    public static class ReactiveExtensions
    {
        /// <summary>
        /// Maintains a single subscription to an observable and maintains
        /// current state in a <see cref="ReplaySubject{T}"/> with capacity 1.
        /// </summary>
        /// <param name="obs">Observable to maintain</param>
        /// <typeparam name="T">Type of the observable</typeparam>
        /// <returns>A subject with current state of the observable</returns>
        public static ISubject<T> ToStatefulSubject<T>(this IObservable<T> obs)
        {
            var subject = new ReplaySubject<T>(1);

            obs.Subscribe(subject);

            return subject;
        }
    }
}
