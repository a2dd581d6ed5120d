/*
 * Wraps a list of disposable items so that disposing the collection disposes every item it holds,
 * in list order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrabeZa.Client.Installer.Helpers
{
    public class DisposableCollection<T> : Collection<T> , IDisposable
        where T : IDisposable
    {
        public DisposableCollection(IList<T> source) : base(source)
        {

        }
        
        public void Dispose()
        {
            // Items stay in the collection afterwards, so a second Dispose call disposes them
            // again, and a null element throws.
            foreach (var item in this)
            {
                item.Dispose();
            }
        }
    }
}
