/*
 * Starts the App Service inside the .NET host. It refuses to start if the access-token file is
 * missing. It then starts the shared library client and its refresh loop, followed by the event
 * sinks and background managers. Only after that does it create the gRPC server, secured with the
 * token read from that file. The server tries the configured port first and, after an IOException,
 * port 0, for at most three attempts; the port it actually bound is written back through the port
 * helper. StopAsync stops that server within a time limit and then stops the shared library
 * client.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.Services.Dip;
using BrabeZa.AppService.Implementation.Services.Migration;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn;
using BrabeZa.Common;
using BrabeZa.Common.Grpc;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.IO;
using BrabeZa.SystemService.Grpc;
using BrabeZa.VpnService.Grpc;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace BrabeZa.AppService.Implementation
{
    /// <summary>
    /// Hosted-service entry point: starts the event sinks and background managers, then the gRPC server on the
    /// App Service's port (falling back to a free one) and records the bound port for the clients; stops the
    /// server on StopAsync.
    /// </summary>
    public class AppServiceController : IHostedService
    {
        private readonly ILogger<AppServiceController> _logger;
        private readonly IGrpcServerFactory _serverFactory;
        private readonly IDiskIOService _diskIOService;
        private readonly IServerPortHelper _serverPortHelper;
        private readonly IBuildConfigurationHelper _buildConfigurationHelper;
        private readonly IOptions<TestSettings> _testSettings;
        private readonly IVpnServiceEventSink _vpnServiceEventSink;
        private readonly ISystemServiceEventSink _systemServiceEventSink;
        private readonly IVpnProtocolManager _protocolManager;
        private readonly IMigrationManager _migrationManager;
        private readonly IAutoUpdateService _autoUpdateService;
        private readonly IXcClientManager _xcClientManager;
        private readonly ISharedLibraryRefreshCaller _refreshCaller;
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Set by StartAsync and replaced on every retry, so after a fallback it holds the server
        /// on the port the system picked; StopAsync reads it.
        /// </summary>
        private IGrpcServer _server;

        public AppServiceController(ILogger<AppServiceController> logger, IGrpcServerFactory serverFactory, IDiskIOService diskIOService,
            IServerPortHelper serverPortHelper, IBuildConfigurationHelper buildConfigurationHelper, IOptions<TestSettings> testSettings,
            IVpnServiceEventSink vpnServiceEventSink, ISystemServiceEventSink systemServiceEventSink, IVpnProtocolManager protocolManager,
            IMigrationManager migrationManager, IAutoUpdateService autoUpdateService, IXcClientManager xcClientManager,
            ISharedLibraryRefreshCaller refreshCaller, IServiceProvider serviceProvider)
        {
            _logger = logger;
            _serverFactory = serverFactory;
            _diskIOService = diskIOService;
            _serverPortHelper = serverPortHelper;
            _buildConfigurationHelper = buildConfigurationHelper;
            _testSettings = testSettings;
            _vpnServiceEventSink = vpnServiceEventSink;
            _systemServiceEventSink = systemServiceEventSink;
            _protocolManager = protocolManager;
            _migrationManager = migrationManager;
            _autoUpdateService = autoUpdateService;
            _xcClientManager = xcClientManager;
            _refreshCaller = refreshCaller;
            _serviceProvider = serviceProvider;
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            _logger.LogInformation("BrabeZa AppService Starting...");

            // Only internal builds honour the test crash; a missing settings value, or a Crash
            // that is null or false, never equals true, so startup continues normally.
            if (_buildConfigurationHelper.BuildConfig.IsInternal() && _testSettings.Value?.Crash == true)
            {
                throw new Exception("TESTING: Crash");
            }

            var accessTokenFile = new DiskFile(DiskArea.Data, "AccessTokens", "AppService_AccessToken");
            // This is checked before any component starts, so a machine without the token fails
            // the host start with nothing running; the same file is read again below to secure the
            // server.
            if (!_diskIOService.IsFileExists(accessTokenFile))
            {
                _logger.LogCritical("Cannot find access token, exiting.");
                throw new InvalidOperationException("Access Token not present");
            }

            // The shared library client runs before anything asks it for state.
            _xcClientManager.GetClient().Run();
            _refreshCaller.BeginRefreshLoop(_xcClientManager.GetClient());

            // The helper components start before the server, so they are running by the time the server takes
            // app calls.
            _vpnServiceEventSink.Start();
            _systemServiceEventSink.Start();
            _protocolManager.Start();
            _migrationManager.Start();
            _autoUpdateService.Start();
            // The dedicated IP refresh loop starts and stops itself with its feature flags once it exists.
            _serviceProvider.GetService(typeof(IDipRefreshCaller));

            // The token text goes to the server factory unchanged, together with the URL and port
            // from the App Service's port configuration.
            var accessToken = _diskIOService.ReadAllText(accessTokenFile);
            var portConfig = _serverPortHelper.GetPortConfig(ServiceType.AppService);
            _server = _serverFactory.CreateService(portConfig.Url, portConfig.Port, accessToken);

            // The preferred port first, then port 0 twice.
            for (var i = 1;; i++)
            {
                // Trace: attempt 1 uses the configured port. Each IOException replaces the server
                // with one on port 0, so attempts 2 and 3 run on a system-chosen port, and when i
                // reaches 4 the start fails. Exceptions other than IOException leave the loop at
                // once and fail the start.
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
                    _logger.LogInformation(ex, "Default port used. Starting on a random available port");
                    _server = _serverFactory.CreateService(portConfig.Url, 0, accessToken);
                }
            }

            // After a fallback the bound port differs from the configured one, so writing it back
            // is how the other clients find the App Service.
            var startedPort = _server.BoundPorts.FirstOrDefault();
            _serverPortHelper.UpdatePort(startedPort, ServiceType.AppService);
            _logger.LogInformation($"BrabeZa AppService Started at port {startedPort}");

            return Task.CompletedTask;
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            _logger.LogInformation("Stopping gRPC server");
            try
            {
                // Waits up to 15 seconds or until the host's token is cancelled. A timeout, a
                // cancellation or a failure of the shutdown itself is only logged, so the shared
                // library client below is still stopped.
                await _server?.KillAsync().WaitAsync(TimeSpan.FromSeconds(15), cancellationToken);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error stopping gRPC server");
            }

            _xcClientManager.GetClient().Stop();
        }
    }
}
