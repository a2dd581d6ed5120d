/*
 * Relays network-change notifications from the system-service event sink to its own NetworkChanged
 * event, logging the new network ID on the way. The subscription is made in the constructor and
 * kept for the service's lifetime.
 */
using System;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService.Implementation.Services;

public class NetworkChangeUpdateService : INetworkChangeUpdateService
{
    private readonly ILogger<NetworkChangeUpdateService> _logger;
    public event Action<GetNetworkChangeUpdateReply> NetworkChanged;

    public NetworkChangeUpdateService(ISystemServiceEventSink systemServiceEventSink,
                                      ILogger<NetworkChangeUpdateService> logger)
    {
        _logger = logger;
        systemServiceEventSink.NetworkChanged += SystemServiceEventSink_NetworkChanged;
    }

    private void SystemServiceEventSink_NetworkChanged(GetNetworkChangeUpdateReply obj)
    {
        _logger.LogInformation("Network change notified, new network ID: " + obj.NetworkInfo.NetworkId);
        NetworkChanged?.Invoke(obj);
    }
}
