/*
 * Prepends a value that getValue computes at subscription time, so every subscriber gets a fresh
 * value before the source's items. If getValue throws, the error is emitted and the source is
 * never subscribed.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace BrabeZa.Common.Reactive
{
    public static partial class ReactiveExtensions
    {
        public static IObservable<TSource> StartWith<TSource>(
            this IObservable<TSource> source, Func<TSource> getValue)
        {
            if(source == null) throw new ArgumentNullException("source");
            if(getValue == null) throw new ArgumentNullException("getValue");
            return Observable.Return(Unit.Default)
                .Select(_ => getValue()).Concat(source);
        }
    }
}
