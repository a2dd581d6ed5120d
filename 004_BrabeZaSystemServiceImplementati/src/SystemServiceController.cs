using System;
using BrabeZa.Common.Configuration;
using BrabeZa.Common.IO;
using BrabeZa.Services.Common.Tls;
using BrabeZa.SystemService.Grpc;
using BrabeZa.ServiceUtils;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace BrabeZa.SystemService.Implementation
{
    /// <summary>
    /// Hosts the gRPC server. Every call must pass the access-token interceptor and use the
    /// credentials from ServiceCredentialsFactory.
    /// </summary>
    public class SystemServiceController
    {
        private readonly ISystemService _systemService;
        private readonly IOptions<SystemConfiguration> _systemConfiguration;

        private readonly ILogger<SystemServiceController> _logger;

        private readonly IDiskIOService _diskIoService;

        private Server _server;

        public SystemServiceController(
            ISystemService systemService,
            IOptions<SystemConfiguration> systemConfiguration,
            ILogger<SystemServiceController> logger,
            IDiskIOService diskIoService)
        {
            _systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
            _systemConfiguration = systemConfiguration;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _diskIoService = diskIoService;
        }

        public void Start()
        {
            _logger.LogInformation("BrabeZa SystemService Starting...");

            var location = new DiskFile(DiskArea.Communication, "AccessTokens", "SysService_AccessToken");
            var accessTokenExists = _diskIoService.IsFileExists(location);

            // The service refuses to start without the token file. Without it the interceptor
            // would have nothing to check calls against.
            if (!accessTokenExists)
            {
                _logger.LogCritical("Cannot find access token, exiting.");
                throw new InvalidOperationException("Access Token not present");
            }

            var accessToken = _diskIoService.ReadAllText(location);

            _server = new Server
            {
                Services = { Grpc.SystemService.BindService((SystemService)_systemService).Intercept(new AccessTokenServerInterceptor(accessToken)) },
                Ports = { new ServerPort(
                    _systemConfiguration.Value.SystemService.Url,
                    _systemConfiguration.Value.SystemService.Port,
                    ServiceCredentialsFactory.GetCredentials(ServiceType.SystemService, _diskIoService)) },
            };

            _server.Start();
            _logger.LogInformation("BrabeZa SystemService Started");
        }

        public void Stop()
        {
            try
            {
                _logger.LogInformation("Stopping System Service Server");
                // KillAsync cancels pending calls, which ends the endless streams. The wait is
                // capped at 15 seconds so Stop returns even if shutdown stalls.
                _server.KillAsync().Wait(TimeSpan.FromSeconds(15));
            }
            catch (Exception e)
            {
                _logger.LogError(e.ToString());
            }
        }
    }
}
