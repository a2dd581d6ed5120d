/*
 * An observable stream of LatestAppData values.
 */
using System;

namespace BrabeZa.BrowserHelper.Services.Adapter.LatestApp
{
    public interface ILatestAppProxy
    {
        IObservable<LatestAppData> LatestAppData { get; }
    }
}
