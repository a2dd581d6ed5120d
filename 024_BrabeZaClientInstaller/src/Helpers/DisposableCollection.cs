/*
 * Wraps a list of disposable items so that one Dispose call disposes each item in turn, which lets
 * the whole set sit in a using block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrabeZa.Client.Installer.Helpers
{
  public class DisposableCollection<T> : Collection<T>, IDisposable
    where T : IDisposable
  {
    public DisposableCollection(IList<T> source)
      : base(source)
    {
    }

    public void Dispose()
    {
      foreach (var item in this)
      {
        item.Dispose();
      }
    }
  }
}
