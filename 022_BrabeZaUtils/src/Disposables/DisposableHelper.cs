using System;
using System.Collections.Generic;

namespace BrabeZa.Utils.Disposables
{
    /// <summary>
    /// Collects subscriptions and other disposables so an owner can release them all at once.
    /// Items added after Dispose are disposed at once.
    /// </summary>
    public class DisposableHelper : IDisposable
    {
        private readonly List<IDisposable> _items = new List<IDisposable>();
        private bool _disposed;

        public void Add(IDisposable item)
        {
            if (item == null)
            {
                return;
            }

            lock (_items)
            {
                if (!_disposed)
                {
                    _items.Add(item);
                    return;
                }
            }

            item.Dispose();
        }

        public void Dispose()
        {
            IDisposable[] items;
            lock (_items)
            {
                _disposed = true;
                items = _items.ToArray();
                _items.Clear();
            }

            foreach (var item in items)
            {
                item.Dispose();
            }
        }
    }

    public static class DisposableExtensions
    {
        /// <summary>
        /// Hands the disposable to the helper, which disposes it together with the others.
        /// </summary>
        public static T DeferredDispose<T>(this T disposable, DisposableHelper helper)
            where T : IDisposable
        {
            helper.Add(disposable);
            return disposable;
        }
    }
}
