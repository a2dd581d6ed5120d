using System;
using BrabeZa.SystemService.Grpc;

namespace BrabeZa.AppService.Implementation.Services
{
    public interface INetworkChangeUpdateService
    {
        /// <summary>
        ///     Triggered when the system service has detected that the pc's default network has change.
        /// </summary>
        event Action<GetNetworkChangeUpdateReply> NetworkChanged;
    }
}
