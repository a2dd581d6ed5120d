/*
 * Starts the VPN service's remote-call server when the host starts, and tears down tunnels and the
 * server when it stops. StartAsync may first crash on purpose in internal builds, then queues
 * health-checker setup and a tunnel-driver restart on the sync context's scheduler without waiting
 * for them. It then requires an access token file, builds the server on the configured port,
 * retries on a random port after an IOException, and records the port that was actually bound.
 * StopAsync disconnects the Lightway, OpenVPN and WireGuard services before killing the server
 * held in _server, which StartAsync sets.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common;
using BrabeZa.Common.Grpc;
using BrabeZa.Common.Service;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Threading;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.Lightway;
using BrabeZa.VpnService.Implementation.Services;
using BrabeZa.VpnService.Implementation.WireGuard;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace BrabeZa.VpnService.Implementation
{
    /// <summary>
    /// Hosted-service entry point that starts the remote-call server on StartAsync and disconnects
    /// every tunnel protocol on StopAsync.
    /// </summary>
    public class VpnServiceController : IHostedService
    {
        private readonly ILightwayService _lightwayService;
        private readonly IOpenVPNService _openVPNService;
        private readonly IWireGuardService _wireGuardService;
        private readonly IGrpcServerFactory _serverFactory;
        private readonly ILogger<VpnServiceController> _logger;
        private readonly ILightwayHealthChecker _lightwayHealthChecker;
        private readonly IDriverService _driverService;
        private readonly ISyncContext _syncContext;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;
        private readonly IOptions<TestSettings> _testSettings;
        private readonly IServerPortHelper _serverPortHelper;
        private readonly ILightwayConfigManager _lightwayConfigManager;
        private readonly IDiskIOService _diskIOService;

        /// <summary>
        /// Set in StartAsync and replaced on each port fallback; StopAsync kills whichever instance
        /// was last assigned.
        /// </summary>
        private IGrpcServer _server;

        public VpnServiceController(ILightwayService lightwayService, IOpenVPNService openVPNService,
            IGrpcServerFactory serverFactory, IDiskIOService diskIoService,
            ILightwayHealthChecker lightwayHealthChecker, ILogger<VpnServiceController> logger, 
            IDriverService driverService, ISyncContext syncContext,
            IBuildConfigurationHelper buildConfigurationHelper, IOptions<TestSettings> testSettings,
            IServerPortHelper serverPortHelper, ILightwayConfigManager lightwayConfigManager, IWireGuardService wireGuardService)
        {
            _lightwayService = lightwayService;
            _openVPNService = openVPNService;
            _serverFactory = serverFactory;
            _logger = logger;
            _lightwayHealthChecker = lightwayHealthChecker;
            _driverService = driverService;
            _syncContext = syncContext;
            _buildConfigurationHelper = buildConfigurationHelper;
            _testSettings = testSettings;
            _serverPortHelper = serverPortHelper;
            _lightwayConfigManager = lightwayConfigManager;
            _diskIOService = diskIoService;
            _wireGuardService = wireGuardService;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            _logger.LogInformation("BrabeZa VpnService Starting...");

            // The deliberate crash runs only in internal builds and only when the test setting
            // Crash is exactly true; a missing settings value skips it.
            if (_buildConfigurationHelper.BuildConfig.IsInternal())
            {
                if (_testSettings.Value?.Crash == true)
                {
                    throw new Exception("TESTING: Crash");
                }
            }

            // Not awaited: the health checker and driver restart run on the sync context's default
            // scheduler while startup continues, so the server may start before they finish.
            Task.Factory.StartNew(() =>
            {
                _lightwayHealthChecker.Initialize();
                _driverService.RestartBrabeZaTun();
            }, cancellationToken, TaskCreationOptions.DenyChildAttach, _syncContext.DefaultTaskScheduler);

            string accessToken;

            // The token is read from the AccessTokens file in the common disk area; without it
            // startup throws instead of creating a server with no token.
            var disLocation = new DiskFile(DiskArea.Common, "AccessTokens",
                "VpnService_AccessToken");
            
            if (!_diskIOService.IsFileExists(disLocation))
            {
                _logger.LogCritical("Cannot find access token, exiting.");
                throw new InvalidOperationException("Access Token not present");
            }

            accessToken = _diskIOService.ReadAllText(disLocation);
            var portConfig = _serverPortHelper.GetPortConfig(ServiceType.VpnService);
            
            // Attempt to take preferred port falling back to random
            _server = _serverFactory.CreateService(portConfig.Url, portConfig.Port, accessToken);

            // Attempt 1 uses the configured port, and each IOException rebuilds the server on port
            // 0 and tries again. After three failures in a row i reaches 4 and startup throws, so
            // Start is called at most three times.
            for (var i = 1;; i++)
            {
                if (i > 3)
                {
                    throw new Exception("Server Could not be started after 3 attempts");
                }

                try
                {
                    _server.Start();
                    break;
                }

                catch (System.IO.IOException ex)
                {
                    // The token is read again from the same file before the rebuilt server is
                    // created.
                    accessToken = _diskIOService.ReadAllText(disLocation);
                    _logger.LogInformation(ex, "Default port used. Starting on a random available port");
                    _server = _serverFactory.CreateService(
                        _serverPortHelper.GetPortConfig(ServiceType.VpnService).Url,
                        0,
                        accessToken);
                }
            }

            // After a fallback the bound port differs from the configured one, so the first bound
            // port is written back through UpdatePort for the VpnService entry.
            var startedPort = _server.BoundPorts.FirstOrDefault();
            _serverPortHelper.UpdatePort(startedPort, ServiceType.VpnService);
            _logger.LogInformation($"BrabeZa VpnService Started at port {startedPort}");
            
            return Task.CompletedTask;
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            _logger.LogInformation("Stopping VpnService, disconnecting all protocols...");
            // Every protocol is disconnected before the server stops, so tunnels are not left up
            // after the API goes away.
            _lightwayService.Disconnect();
            _openVPNService.Disconnect();
            _wireGuardService.Disconnect();
            _logger.LogInformation("Stopping gRPC server");
            try
            {
                // Killing the server is bounded by 15 seconds and by the stop token; a timeout,
                // cancellation or kill failure is logged and not rethrown, so shutdown continues.
                await _server?.KillAsync().WaitAsync(TimeSpan.FromSeconds(15), cancellationToken);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error stopping gRPC server");
            }
        }
    }
}
