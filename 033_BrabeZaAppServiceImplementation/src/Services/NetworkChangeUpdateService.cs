/*
 * Relays network-change notifications from the system service sink to its own NetworkChanged
 * event. The reply is passed on unchanged, after the new network ID is logged.
 */
using System;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.Services
{
    public class NetworkChangeUpdateService : INetworkChangeUpdateService
    {
        private readonly ILogger<NetworkChangeUpdateService> _logger;

        public NetworkChangeUpdateService(ISystemServiceEventSink systemServiceEventSink, ILogger<NetworkChangeUpdateService> logger)
        {
            _logger = logger;
            systemServiceEventSink.NetworkChanged += SystemServiceEventSink_NetworkChanged;
        }

        private void SystemServiceEventSink_NetworkChanged(GetNetworkChangeUpdateReply obj)
        {
            var reply = obj;

            // The log dereferences NetworkInfo before the event is raised. Subscribers are reached
            // only when the reply carries NetworkInfo.
            _logger.LogInformation("Network change notified, new network ID: " + reply.NetworkInfo.NetworkId);

            // The same reply object is passed to every subscriber, so changes one makes are
            // visible to the others.
            NetworkChanged?.Invoke(obj);
        }

        public event Action<GetNetworkChangeUpdateReply> NetworkChanged;
    }
}
