/*
 * Hosts the VPN gRPC service. Start reads an access token from the configuration disk area and
 * stops with an exception if the file is absent. It then starts a server that binds VpnService
 * behind an access-token interceptor, on the configured URL and port, using credentials for the
 * VpnService type. Stop disconnects the Lightway and OpenVPN services first and then kills the
 * server. Start must run before Stop, because only Start assigns _server.
 */
using System;
using BrabeZa.Common.Configuration;
using BrabeZa.Common.IO;
using BrabeZa.ServiceUtils;
using BrabeZa.Services.Common.Tls;
using BrabeZa.VpnService.Grpc;
using Grpc.Core;
using Grpc.Core.Interceptors;
using BrabeZa.VpnService.Implementation.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace BrabeZa.VpnService.Implementation
{
    public class VpnServiceController
    {
        private readonly ILightwayService _lightwayService;
        private readonly IOpenVPNService _openVPNService;
        private readonly IOptions<SystemConfiguration> _systemConfiguration;
        private readonly VpnService _vpnService;
        private readonly ILogger<VpnServiceController> _logger;
        private readonly IDiskIOService _diskIoService;

        /// <summary>
        /// Null until Start succeeds, and Stop dereferences it without a check.
        /// </summary>
        private Server _server;

        public VpnServiceController(
            ILightwayService lightwayService,
            IOpenVPNService openVPNService,
            IOptions<SystemConfiguration> systemConfiguration,
            VpnService vpnService,
            ILogger<VpnServiceController> logger,
            IDiskIOService diskIoService)
        {
            _lightwayService = lightwayService;
            _openVPNService = openVPNService;
            _systemConfiguration = systemConfiguration;
            _vpnService = vpnService;
            _logger = logger;
            _diskIoService = diskIoService;
        }

        public void Start()
        {
            _logger.LogInformation("BrabeZa VpnService Starting...");
            var accessTokenPath = new DiskFile(DiskArea.Configuration, "AccessTokens", "VpnService_AccessToken");
            // Checking before reading turns a missing token into a critical log entry and an
            // InvalidOperationException, and no server is created in that case.
            if (!_diskIoService.IsFileExists(accessTokenPath))
            {
                _logger.LogCritical("Cannot find access token, exiting.");
                throw new InvalidOperationException("Access Token not present");
            }

            // The whole file text is passed to the interceptor exactly as read, with no trimming.
            var accessToken = _diskIoService.ReadAllText(accessTokenPath);

            _server = new Server
            {
                Services =
                {
                    Grpc.VpnService.BindService(_vpnService).Intercept(new AccessTokenServerInterceptor(accessToken))
                },
                Ports =
                {
                    new ServerPort(_systemConfiguration.Value.VpnService.Url, _systemConfiguration.Value.VpnService.Port,
                        ServiceCredentialsFactory.GetCredentials(ServiceType.VpnService, _diskIoService))
                }
            };

            _server.Start();

            _logger.LogInformation("BrabeZa VpnService Started");
        }

        public void Stop()
        {
            _logger.LogInformation("Stopping VpnService, disconnecting all protocols...");
            // The protocol connections are shut down before the server is killed.
            _lightwayService.Disconnect();
            _openVPNService.Disconnect();
            try
            {
                // Wait returns false after 15 seconds without throwing, so a slow shutdown is not
                // logged. The catch receives KillAsync failures, which Wait wraps in an
                // AggregateException.
                _server.KillAsync().Wait(15000);
            }
            catch (Exception e)
            {
                _logger.LogError($"Server status = ${_server.ShutdownTask.Status} {e.ToString()}");
            }
        }
    }
}
