/*
 * Overloads of CombineLatest for two to six sources that pack the latest value of each source into
 * a value tuple instead of taking a selector. Each one forwards to the matching Rx
 * Observable.CombineLatest with a lambda that builds the tuple, so the timing is Rx's. Nothing is
 * emitted until every source has produced a value. After that, each new value from any source
 * emits a fresh tuple.
 */
using System;
using System.Reactive.Linq;

namespace BrabeZa.Utils.Reactive
{
    public static class ObservableExt
    {
        /// <summary>
        /// Example: a emits 1, then b emits "x", then a emits 2. a.CombineLatest(b) emits (1, "x")
        /// and then (2, "x"); a's first 1 alone emits nothing.
        /// </summary>
        public static IObservable<(TSource1, TSource2)> CombineLatest<TSource1, TSource2>(this IObservable<TSource1> source1, IObservable<TSource2> source2) =>
            Observable.CombineLatest(source1, source2, (s1, s2) => (s1, s2));

        public static IObservable<(TSource1, TSource2, TSource3)> CombineLatest<TSource1, TSource2, TSource3>(this IObservable<TSource1> source1, IObservable<TSource2> source2, IObservable<TSource3> source3) =>
            Observable.CombineLatest(source1, source2, source3, (s1, s2, s3) => (s1, s2, s3));

        public static IObservable<(TSource1, TSource2, TSource3, TSource4)> CombineLatest<TSource1, TSource2, TSource3, TSource4>(this IObservable<TSource1> source1, IObservable<TSource2> source2, IObservable<TSource3> source3, IObservable<TSource4> source4) =>
            Observable.CombineLatest(source1, source2, source3, source4, (s1, s2, s3, s4) => (s1, s2, s3, s4));

        public static IObservable<(TSource1, TSource2, TSource3, TSource4, TSource5)> CombineLatest<TSource1, TSource2, TSource3, TSource4, TSource5>(this IObservable<TSource1> source1, IObservable<TSource2> source2, IObservable<TSource3> source3, IObservable<TSource4> source4, IObservable<TSource5> source5) =>
            Observable.CombineLatest(source1, source2, source3, source4, source5, (s1, s2, s3, s4, s5) => (s1, s2, s3, s4, s5));

        /// <summary>
        /// The tuple elements are unnamed, so callers read them as Item1 to Item6 or deconstruct
        /// them.
        /// </summary>
        public static IObservable<(TSource1, TSource2, TSource3, TSource4, TSource5, TSource6)> CombineLatest<TSource1, TSource2, TSource3, TSource4, TSource5, TSource6>(this IObservable<TSource1> source1, IObservable<TSource2> source2, IObservable<TSource3> source3, IObservable<TSource4> source4, IObservable<TSource5> source5, IObservable<TSource6> source6) =>
            Observable.CombineLatest(source1, source2, source3, source4, source5, source6, (s1, s2, s3, s4, s5, s6) => (s1, s2, s3, s4, s5, s6));
    }
}
