using System;
using System.Threading.Tasks;
using BrabeZa.SystemService.Grpc;

namespace BrabeZa.SystemService.Implementation.Services
{
    /// <summary>
    ///     Monitors internet reachability status
    /// </summary>
    public interface IInternetReachabilityService : IDisposable
    {
        /// <summary>
        ///     Event triggered, when state changes.
        /// </summary>
        event Action<InternetConnectivityState> StateChanged;

        /// <summary>
        ///     Retrieve current state of internet connectivity
        /// </summary>
        /// <returns>Internet connectivity state</returns>
        Task<InternetConnectivityState> GetStateAsync();

        /// <summary>
        ///     Start the reporting loop
        /// </summary>
        void Start();
    }
}
