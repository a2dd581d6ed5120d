using System;
using System.Reactive.Linq;
using Common.Logging;

namespace BrabeZa.Utils
{
    /// <summary>
    /// Rx operators the clients compose their streams with.
    /// </summary>
    public static class RxExtensions
    {
        /// <summary>
        /// Maps each value to an observable and follows only the latest one (Select + Switch).
        /// </summary>
        public static IObservable<TResult> SwitchTo<TSource, TResult>(this IObservable<TSource> source, Func<TSource, IObservable<TResult>> selector)
        {
            return source.Select(selector).Switch();
        }

        /// <summary>
        /// An error ends the stream quietly instead of reaching the subscriber; the handler, if
        /// given, sees the exception first.
        /// </summary>
        public static IObservable<T> CatchHandleIgnore<T>(this IObservable<T> source, Action<Exception> handler = null)
        {
            return source.Catch<T, Exception>(ex =>
            {
                handler?.Invoke(ex);
                return Observable.Empty<T>();
            });
        }

        /// <summary>
        /// Writes a debug log line for each value as it passes.
        /// </summary>
        public static IObservable<T> DebugLog<T>(this IObservable<T> source, ILog log, Action<FormatMessageHandler, T> formatMessage)
        {
            return source.Do(x => log.Debug(h => formatMessage(h, x)));
        }

        /// <summary>
        /// The first value, then completion; an empty source completes without a value (unlike
        /// FirstAsync, which fails).
        /// </summary>
        public static IObservable<T> FirstOrEmpty<T>(this IObservable<T> source)
        {
            return source.Take(1);
        }

        public static IObservable<T> FirstOrEmpty<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return source.Where(predicate).Take(1);
        }

        /// <summary>
        /// Only the true values of a flag stream.
        /// </summary>
        public static IObservable<bool> WhereTrue(this IObservable<bool> source)
        {
            return source.Where(x => x);
        }

        /// <summary>
        /// Pairs each value with the one before it: (previous, current); the first value is paired
        /// with default(T).
        /// </summary>
        public static IObservable<(T, T)> CombineWithPrevious<T>(this IObservable<T> source)
        {
            return source.Scan((default(T), default(T)), (pair, current) => (pair.Item2, current));
        }
    }
}
