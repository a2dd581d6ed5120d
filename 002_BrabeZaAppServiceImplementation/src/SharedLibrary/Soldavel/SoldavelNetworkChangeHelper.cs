/*
 * Forwards each network change reported by the network-change service to the client adapter as a
 * SOLDAVEL network type and network ID. As a hosted service, it subscribes when the host starts it
 * and unsubscribes when the host stops it. Changes are therefore forwarded only between start and
 * stop.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Hosting;
using NetworkType = Xc.NetworkType;

namespace BrabeZa.AppService.Implementation.SharedLibrary.Soldavel;

public class SoldavelNetworkChangeHelper : ISoldavelNetworkChangeHelper, IHostedService
{
    private readonly INetworkChangeUpdateService _networkChangeUpdateService;
    private readonly IWindowsClientAdapter _windowsClientAdapter;

    public SoldavelNetworkChangeHelper(INetworkChangeUpdateService networkChangeUpdateService,
                                   IWindowsClientAdapter windowsClientAdapter)
    {
        _networkChangeUpdateService = networkChangeUpdateService;
        _windowsClientAdapter = windowsClientAdapter;
    }

    /// <inheritdoc />
    public Task StartAsync(CancellationToken cancellationToken)
    {
        _networkChangeUpdateService.NetworkChanged += NetworkChangeUpdateService_NetworkChanged;
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public Task StopAsync(CancellationToken cancellationToken)
    {
        _networkChangeUpdateService.NetworkChanged -= NetworkChangeUpdateService_NetworkChanged;
        return Task.CompletedTask;
    }

    private void NetworkChangeUpdateService_NetworkChanged(GetNetworkChangeUpdateReply obj)
    {
        var confNetwork = obj.NetworkInfo.NetworkInterfaceType;
        // A missing or unparsable type string leaves netType at its default value, which is still
        // converted and forwarded.
        var parsed = Enum.TryParse(confNetwork, out NetworkInterfaceType netType);
        var confNetworkType = netType.ToXcObject();
        _windowsClientAdapter.NetworkChanged(confNetworkType, obj.NetworkInfo.NetworkId);
    }
}
