using System;
using BrabeZa.SystemService.Grpc;

namespace BrabeZa.SystemService.Implementation.Services
{
    /// <summary>
    ///     Monitors internet interface events
    /// </summary>
    public interface INetworkChangeService
    {
        /// <summary>
        ///     Event triggered, when state changes.
        /// </summary>
        event Action<NetworkInfo> NetworkChanged;

        /// <summary>
        /// Returns the last recorded value without re-reading the interfaces.
        /// </summary>
        NetworkInfo CurrentNetworkInfo();
    }
}
