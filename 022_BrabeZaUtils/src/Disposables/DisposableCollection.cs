using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BrabeZa.Utils.Disposables
{
    /// <summary>
    /// Holds the given items and disposes each of them when disposed.
    /// </summary>
    public class DisposableCollection<T> : Collection<T>, IDisposable
        where T : IDisposable
    {
        public DisposableCollection(IEnumerable<T> source) : base(source.ToList())
        {
        }

        public void Dispose()
        {
            foreach (var item in this)
            {
                item?.Dispose();
            }
        }
    }
}
