/*
 * Relays network changes reported by the network change update service to the Windows client
 * adapter. The interface type arrives as a string and is converted to the Xc network type before
 * being passed on. StartAsync attaches the handler, StopAsync detaches it, and both return a
 * completed Task at once.
 */
using BrabeZa.AppService.Implementation.Services;
using Microsoft.Extensions.Hosting;
using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary.Soldavel
{
    public class SoldavelNetworkChangeHelper : ISoldavelNetworkChangeHelper
    {
        private readonly INetworkChangeUpdateService _networkChangeUpdateService;
        private readonly IWindowsClientAdapter _windowsClientAdapter;

        public SoldavelNetworkChangeHelper(INetworkChangeUpdateService networkChangeUpdateService, IWindowsClientAdapter windowsClientAdapter)
        {
            _networkChangeUpdateService = networkChangeUpdateService;
            _windowsClientAdapter = windowsClientAdapter;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            _networkChangeUpdateService.NetworkChanged += NetworkChangeUpdateService_NetworkChanged;

            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            _networkChangeUpdateService.NetworkChanged -= NetworkChangeUpdateService_NetworkChanged;

            return Task.CompletedTask;
        }

        private void NetworkChangeUpdateService_NetworkChanged(SystemService.Grpc.GetNetworkChangeUpdateReply obj)
        {
            // When the string does not parse, TryParse leaves networkInterfaceType at its default
            // value, and that value is still converted and forwarded.
            Enum.TryParse(obj.NetworkInfo.NetworkInterfaceType, out NetworkInterfaceType networkInterfaceType);
            var networkType = networkInterfaceType.ToXcObject();
            // The network id is passed on unchanged alongside the converted type.
            _windowsClientAdapter.NetworkChanged(networkType, obj.NetworkInfo.NetworkId);
        }
    }
}
