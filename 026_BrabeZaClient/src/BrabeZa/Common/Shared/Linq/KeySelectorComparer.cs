/*
 * Treats two items as equal when their selected keys are equal under the key type's default
 * comparer.
 */
using System;
using System.Collections.Generic;

namespace BrabeZa.Common.Shared.Linq
{
    /// <summary>
    /// Compares items by the key the selector takes from them.
    /// </summary>
    public class KeySelectorComparer<TSource, TKey> : IEqualityComparer<TSource>
    {
        private readonly Func<TSource, TKey> _keySelector;

        public KeySelectorComparer(Func<TSource, TKey> keySelector)
        {
            _keySelector = keySelector ?? throw new ArgumentNullException(nameof(keySelector));
        }

        public bool Equals(TSource x, TSource y) => EqualityComparer<TKey>.Default.Equals(_keySelector(x), _keySelector(y));

        /// <summary>
        /// A null key hashes to 0, which agrees with Equals treating two null keys as equal.
        /// </summary>
        public int GetHashCode(TSource obj) => _keySelector(obj)?.GetHashCode() ?? 0;
    }
}
