/*
 * Publishes the latest app version and its URL as a value observable.
 */
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public interface ILatestAppProxy
    {
        IValueObservable<LatestAppData> LatestAppData { get; }

    }
}
