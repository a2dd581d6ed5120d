/*
 * Adds set-style LINQ helpers that compare elements through a KeySelectorComparer built from a key
 * selector, passing it to the standard Union and Except operators.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrabeZa.Common.Shared.Linq
{
    public static class LinqExtensions
    {
        public static IEnumerable<TSource> UnionBy<TSource, TKey>(this IEnumerable<TSource> first, IEnumerable<TSource> second, Func<TSource, TKey> keySelector)
        {
            // Union yields the elements of first before those of second, so when two elements
            // compare equal the one from first is kept.
            return first.Union(second, new KeySelectorComparer<TSource, TKey>(keySelector));
        }

        public static IEnumerable<TSource> ExceptBy<TSource, TKey>(this IEnumerable<TSource> first, IEnumerable<TSource> second, Func<TSource, TKey> keySelector)
        {
            return first.Except(second, new KeySelectorComparer<TSource, TKey>(keySelector));
        }
    }
}
