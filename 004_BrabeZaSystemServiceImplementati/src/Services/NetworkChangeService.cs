/*
 * Tracks which network the machine is on and raises NetworkChanged when that identity changes. The
 * identity string is built from the default interface's ID, its gateway addresses and its physical
 * address. The constructor captures an initial value, then subscribes through Rx to the platform's
 * address-change and availability-change events. Each event recomputes the identity under a lock.
 * Only when the ID differs is it stored and the event raised, on a thread-pool task so subscribers
 * never run inside the lock. CurrentNetworkInfo returns the latest stored value without locking.
 */
using System;
using System.Net.NetworkInformation;
using System.Reactive.Linq;
using System.Threading.Tasks;
using BrabeZa.Common.Networking;
using BrabeZa.SystemService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.SystemService.Implementation.Services
{
    public class NetworkChangeService : INetworkChangeService
    {
        private readonly INetworkHelperService _networkHelperService;
        private readonly INetworkInteropService _networkInteropService;
        private readonly ILogger<NetworkChangeService> _logger;
        /// <summary>
        /// Volatile so CurrentNetworkInfo, which reads without the lock, sees the latest value
        /// written by OnNetworkChange.
        /// </summary>
        private volatile NetworkInfo _currentNetwork;
        private readonly object _eventLock = new object();

        public NetworkChangeService(INetworkHelperService networkHelperService,
            INetworkInteropService networkInteropService,
            ILogger<NetworkChangeService> logger)
        {
            _networkHelperService = networkHelperService;
            _networkInteropService = networkInteropService;
            _logger = logger;
            // Computed before the subscriptions, so the first event always has a value to compare
            // against.
            _currentNetwork = GetNetworkInfo();
            Observable.FromEventPattern<NetworkAddressChangedEventHandler, EventArgs>(
                h => NetworkChange.NetworkAddressChanged += h,
                h => NetworkChange.NetworkAddressChanged -= h).Subscribe(_ => OnNetworkChange("NetworkAddressChanged"));

            Observable.FromEventPattern<NetworkAvailabilityChangedEventHandler, EventArgs>(
                h => NetworkChange.NetworkAvailabilityChanged += h,
                h => NetworkChange.NetworkAvailabilityChanged -= h).Subscribe(_ => OnNetworkChange("NetworkAvailabilityChanged"));
        }

        public event Action<NetworkInfo> NetworkChanged;

        public NetworkInfo CurrentNetworkInfo()
        {
            return _currentNetwork;
        }

        public void OnNetworkChange(string eventType)
        {
            lock (_eventLock)
            {
                try
                {
                    _logger.LogInformation($"Network change event received {DateTime.Now}, event: {eventType}");
                    var networkInfo = GetNetworkInfo();

                    // Only NetworkId is compared, so a change in interface type alone raises
                    // nothing.
                    if (networkInfo.NetworkId != _currentNetwork.NetworkId)
                    {
                        _currentNetwork = networkInfo;

                        _logger.LogDebug($"Notifying new network ID: {_currentNetwork}");
                        Task.Run(() =>
                        {
                            // The handler reads _currentNetwork when the task runs rather than
                            // capturing networkInfo, so it delivers whatever value is current at
                            // that moment.
                            NetworkChanged?.Invoke(_currentNetwork);
                        });
                    }
                    else
                    {
                        _logger.LogDebug($"Network did not change, not notifying network change");
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged and swallowed, so nothing propagates back to the platform
                    // event that triggered the call.
                    _logger.LogError(e, "Error handling network change");
                }
            }
        }

        private NetworkInfo GetNetworkInfo()
        {
            var defaultInterfaceId = _networkHelperService.GetDefaultInterfaceId();
            var interfaces = _networkInteropService.GetAllNetworkInterfaces(true);
            string networkIdentifier = defaultInterfaceId;
            var interfaceType = NetworkInterfaceType.Unknown;
            foreach (var @interface in interfaces)
            {
                if (@interface.Id == defaultInterfaceId)
                {
                    var adapterProperties = @interface.GetIPProperties();
                    GatewayIPAddressInformationCollection gateways = adapterProperties.GatewayAddresses;
                    foreach (GatewayIPAddressInformation gatewayIpAddressInformation in gateways)
                    {
                        networkIdentifier += gatewayIpAddressInformation.Address.ToString();
                    }

                    networkIdentifier += @interface.GetPhysicalAddress().ToString();
                    interfaceType = @interface.NetworkInterfaceType;
                }
            }

            // If no interface matches, the ID alone is used with type Unknown. A null ID with no
            // match gives an empty NetworkId.
            return new NetworkInfo{NetworkId = networkIdentifier ?? "", NetworkInterfaceType = interfaceType.ToString()};
        }
    }
}
