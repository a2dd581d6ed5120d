/*
 * Builds a VpnSession for a place from the current settings. Each Create reads the network-lock
 * and allow-local parameters, wraps them in a new NetworkLockSession with the shared lock and DNS
 * services, and creates a device-limit helper for that session. The connection factory and
 * reconnection manager are shared by all sessions, and the adapter client is fetched from the
 * client manager on each Create.
 */
using System;
using Microsoft.Extensions.Logging;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn.Connection;
using Xc;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.Services.Parameters;

namespace BrabeZa.AppService.Implementation.Vpn.Session
{
    public class VpnSessionFactory : IVpnSessionFactory
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly IXcClientManager _xcClientManager;
        private readonly INetworkLockService _networkLockService;
        private readonly IVpnConnectionFactory _vpnConnectionFactory;
        private readonly IDnsService _dnsService;
        private readonly IParameterService _parameterService;
        private readonly IVpnReconnectionManager _reconnectionManager;

        public VpnSessionFactory(
            ILoggerFactory loggerFactory,
            IXcClientManager xcClientManager,
            INetworkLockService networkLockService,
            IVpnConnectionFactory vpnConnectionFactory,
            IDnsService dnsService,
            IParameterService parameterService,
            IVpnReconnectionManager reconnectionManager)
        {
            // Only these three arguments are checked for null; the others are stored as given.
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
            _xcClientManager = xcClientManager ?? throw new ArgumentNullException(nameof(xcClientManager));
            _networkLockService = networkLockService ?? throw new ArgumentNullException(nameof(networkLockService));
            _vpnConnectionFactory = vpnConnectionFactory;
            _dnsService = dnsService;
            _parameterService = parameterService;
            _reconnectionManager = reconnectionManager;
        }

        public IVpnSession Create(IPlace place)
        {
            // Read on each Create, so a settings change applies to the next session, not the
            // current one.
            var networkLockEnabled = _parameterService.GetParameter(Grpc.ParameterName.KillSwitch).NetworkLockEnabled;
            var networkLockAllowLocal = _parameterService.GetParameter(Grpc.ParameterName.KillSwitchAllowLocal).NetworkLockAllowLocal;
            var networkLockSession = new NetworkLockSession(networkLockEnabled, networkLockAllowLocal, _networkLockService, _dnsService);
            // A new helper per session, so device-limit state is not shared between sessions.
            var deviceConnectionLimitHelper = new DeviceConnectionLimitHelper(_loggerFactory.CreateLogger<DeviceConnectionLimitHelper>(), _xcClientManager);

            // No timeout is passed, so the session's attempt timeout stays at its default of null.
            return new VpnSession(place, _loggerFactory, _xcClientManager.GetClient(), networkLockSession, _vpnConnectionFactory, deviceConnectionLimitHelper, _reconnectionManager);
        }
    }

}
