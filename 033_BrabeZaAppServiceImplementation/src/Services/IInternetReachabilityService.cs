using System;
using System.Threading;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Services
{
    public interface IInternetReachabilityService : IDisposable
    {
        /// <summary>
        ///     This event will be trigger once the value of <see cref="InternetConnectivityState" /> has changed
        /// </summary>
        event Action<GetInternetReachabilityReply> InternetReachabilityChanged;

        /// <summary>
        ///     Exposes the current internet connectivity status that the service has determined. Value may change throughout the
        ///     lifetime of
        ///     this service. To be notified of changes subscribe
        ///     to the <see cref="InternetReachabilityChanged" /> event
        /// </summary>
        AppInternetConnectivityState InternetConnectivityState { get; }

        /// <summary>
        ///     Blocks execution of the current thread until an internet connection is detected or has been cancelled
        /// </summary>
        void WaitForInternetConnection(CancellationToken cancellationToken);
    }
}
