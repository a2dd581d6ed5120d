/*
 * Publishes the latest app information as a value observable.
 */
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.EngineProxy.Services.Update
{
    public interface IUpdateService
    {
        IValueObservable<LatestApp> LatestApp { get; }
    }
}
