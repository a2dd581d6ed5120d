/*
 * Publishes network readiness as WaitForNetworkReadyData, whose CurrentNetworkStatus holds the
 * latest NetworkStatus.
 */
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Utils.Reactive;

namespace BrabeZa.Client.Proteus.Adapter.Transport.DataProxies
{
    public interface IInternetReachabilityProxy
    {
        IValueObservable<WaitForNetworkReadyData> WaitForNetworkReadyData { get; }
        

    }
}
