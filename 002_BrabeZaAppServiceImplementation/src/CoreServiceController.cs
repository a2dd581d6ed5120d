/*
 * Starts and stops the app service host. Start reads an access token file from the data area and
 * treats a missing file as fatal. It then builds a gRPC server that exposes the app service behind
 * an interceptor holding that token, listening on the configured URL and port with app service
 * credentials. Next it starts the two event sinks, the protocol manager and the migration manager,
 * and only then starts the server. Stop kills the server with a bounded wait.
 */
using System;
using BrabeZa.AppService.Implementation.Vpn;
using BrabeZa.Common.Configuration;
using BrabeZa.Common.Utils;
using BrabeZa.Services.Common.Tls;
using BrabeZa.SystemService.Grpc;
using BrabeZa.VpnService.Grpc;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common;
using BrabeZa.Common.IO;
using BrabeZa.ServiceUtils;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using TraceLogger = BrabeZa.AppService.Implementation.Logging.TraceLogger;
using BrabeZa.AppService.Implementation.Services.Migration;

namespace BrabeZa.AppService.Implementation
{
    public class CoreServiceController
    {
        private readonly ILogger<CoreServiceController> _logger;
        private readonly IOptions<SystemConfiguration> _systemConfiguration;
        private readonly IAppService _appService;
        private readonly IVpnServiceEventSink _vpnServiceEventSink;
        private readonly IDiskIOService _diskIoService;
        private readonly ISystemServiceEventSink _systemServiceEventSink;
        private readonly IVpnProtocolManager _protocolManager;
        private readonly IMigrationManager _migrationManager;
        /// <summary>
        /// Built in Start and used again by Stop; it stays null until Start has constructed the
        /// server.
        /// </summary>
        private global::Grpc.Core.Server? _server;

        public CoreServiceController(ILogger<CoreServiceController> logger, IOptions<SystemConfiguration> systemConfiguration, 
            IAppService appService, IVpnServiceEventSink vpnServiceEventSink, 
            IDiskIOService diskIoService, ISystemServiceEventSink systemServiceEventSink, IVpnProtocolManager protocolManager, IMigrationManager migrationManager)
        {
            _logger = logger;
            _systemConfiguration = systemConfiguration;
            _appService = appService;
            _vpnServiceEventSink = vpnServiceEventSink;
            _systemServiceEventSink = systemServiceEventSink;
            _protocolManager = protocolManager;
            _migrationManager = migrationManager;
            _diskIoService = diskIoService;
        }

        public void Start()
        {
            _logger.LogInformation("BrabeZa AppService Starting...");
            try
            {
                var accessTokenFile = new DiskFile(DiskArea.Data, "AccessTokens", "AppService_AccessToken");
                if (!_diskIoService.IsFileExists(accessTokenFile))
                {
                    _logger.LogCritical("Cannot find access token, exiting.");
                    throw new InvalidOperationException("Access Token not present");
                }
                var accessToken = _diskIoService.ReadAllText(accessTokenFile);
                _server = new global::Grpc.Core.Server
                {
                    // Binding requires the concrete AppService class: the injected IAppService is
                    // cast to it and then to the generated base type. Every incoming call passes
                    // through AccessTokenServerInterceptor, which is built with the token read
                    // above.
                    Services = { Grpc.AppService.BindService((Grpc.AppService.AppServiceBase)(AppService)_appService).Intercept(new AccessTokenServerInterceptor(accessToken))} ,
                    Ports = { new global::Grpc.Core.ServerPort(_systemConfiguration.Value.AppService.Url,
                        _systemConfiguration.Value.AppService.Port,
                        ServiceCredentialsFactory.GetCredentials(ServiceType.AppService, _diskIoService)) }
                };
            }
            catch (InvalidOperationException)
            {
                // Rethrowing keeps a missing token fatal to startup, while any other setup
                // exception is only logged by the handler below.
                throw;
            }
            catch (Exception e)
            {
                _logger.LogError(e.ToString());
            }
            // The sinks and managers are started before the server, so they are running before the
            // server begins accepting calls.
            _vpnServiceEventSink.Start();
            _systemServiceEventSink.Start();
            _protocolManager.Start();
            _migrationManager.Start();
            _server!.Start();
            _logger.LogInformation("BrabeZa AppService Started");
        }

        public void Stop()
        {
            try
            {
                _logger.LogInformation("Stopping App Service Server");
                // KillAsync cancels in-progress calls instead of waiting for them to finish. Wait
                // returns after at most 15 seconds even if the kill has not completed, and any
                // exception it raises is logged below.
                _server!
                    .KillAsync()
                    .Wait(15000);
            }
            catch (Exception e)
            {
                _logger.LogError(e.ToString());
            }
        }

    }
}
