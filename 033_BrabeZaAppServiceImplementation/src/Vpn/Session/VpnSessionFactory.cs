/*
 * Builds one VpnSession per call to Create, giving each session a new NetworkLockSession and
 * DeviceConnectionLimitHelper. The services held by the factory are shared across all sessions.
 * The lock flags are read from the parameter service at each Create, so a changed parameter
 * applies from the next session on. Because the VpnSession constructor begins a SOLDAVEL session,
 * each Create call needs a matching End on the returned session.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn.Connection;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.Common;
using BrabeZa.VpnService.Grpc;
using Microsoft.Extensions.Logging;
using System.Threading;
using Xc;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation.Vpn.Session
{
    public class VpnSessionFactory : IVpnSessionFactory
    {
        private readonly ILoggerFactory _loggerFactory;
        private readonly IXcClientManager _xcClientManager;
        private readonly INetworkLockService _networkLockService;
        private readonly IPkfNetworkLockService _pkfNetworkLockService;
        private readonly IVpnConnectionFactory _vpnConnectionFactory;
        private readonly IParameterService _parameterService;
        private readonly IVpnReconnectionManager _reconnectionManager;
        private readonly IFactory<CancellationTokenSource> _ctsFactory;
        private readonly IVpnDiagnosticsService _diagnosticsService;

        public VpnSessionFactory(ILoggerFactory loggerFactory,
            IXcClientManager xcClientManager,
            INetworkLockService networkLockService,
            IPkfNetworkLockService pkfNetworkLockService,
            IVpnConnectionFactory vpnConnectionFactory,
            IParameterService parameterService,
            IVpnReconnectionManager reconnectionManager,
            IFactory<CancellationTokenSource> ctsFactory,
            IVpnDiagnosticsService diagnosticsService)
        {
            // Only the logger factory, client manager and network lock service are null-checked.
            // The other dependencies are stored as given.
            _loggerFactory = loggerFactory ?? throw new System.ArgumentNullException(nameof(loggerFactory));
            _xcClientManager = xcClientManager ?? throw new System.ArgumentNullException(nameof(xcClientManager));
            _networkLockService = networkLockService ?? throw new System.ArgumentNullException(nameof(networkLockService));
            _pkfNetworkLockService = pkfNetworkLockService;
            _vpnConnectionFactory = vpnConnectionFactory;
            _parameterService = parameterService;
            _reconnectionManager = reconnectionManager;
            _ctsFactory = ctsFactory;
            _diagnosticsService = diagnosticsService;
        }

        public IVpnSession Create(IPlace place, ConnectReason sessionStartReason)
        {
            // NetworkLockEnabled becomes the session's enabled flag and NetworkLockAllowLocal
            // becomes its unblock-LAN flag. Both are fixed for the life of the session.
            var nls = new NetworkLockSession(
                _parameterService.GetParameter(ParameterName.NetworkLockEnabled).NetworkLockEnabled,
                _parameterService.GetParameter(ParameterName.NetworkLockAllowLocal).NetworkLockAllowLocal,
                _networkLockService, _pkfNetworkLockService);
            // Each session gets its own connection-limit helper.
            var deviceConnectLimitHelper =  new DeviceConnectionLimitHelper(
                _loggerFactory.CreateLogger<DeviceConnectionLimitHelper>(),
                _xcClientManager, _ctsFactory);


            // No attempt timeout is passed, so the session's connections get null. A client is
            // fetched from the manager on each Create.
            return new VpnSession(place, _loggerFactory, _xcClientManager.GetClient(), nls,
                _vpnConnectionFactory, deviceConnectLimitHelper, _reconnectionManager, _diagnosticsService,
                sessionStartReason);
        }
    } 

}
