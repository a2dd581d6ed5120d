/*
 * Wraps an observable so each new subscriber first receives its latest value.
 */
using System;
using System.Reactive.Subjects;

namespace BrabeZa.Common.Reactive
{
    public static partial class ReactiveExtensions
    {
        public static ISubject<T> ToStatefulSubject<T>(this IObservable<T> obs)
        {
            // Buffer size 1 keeps only the newest item to replay.
            var sub = new ReplaySubject<T>(1);
            obs.Subscribe(sub);
            return sub;
        }
    }
}
