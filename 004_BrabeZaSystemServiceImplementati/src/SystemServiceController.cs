/*
 * Runs the SystemService gRPC server inside the host. Start fails unless an access token file
 * exists in the communication disk area. It reads the token, has the factory create a server on
 * the configured URL and port, and retries on port 0 if starting throws IOException. It then
 * publishes the port actually bound through the port helper. Stop waits at most 15 seconds for the
 * server to be killed and logs any error instead of rethrowing it. StartAsync and StopAsync just
 * call these synchronously.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Grpc;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.IO;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace BrabeZa.SystemService.Implementation
{
    public class SystemServiceController : IHostedService
    {
        private readonly ISystemService _systemService;
        private readonly IGrpcServerFactory _serverFactory;
        private readonly IServerPortHelper _serverPortHelper;

        private readonly ILogger<SystemServiceController> _logger;

        private readonly IDiskIOService _diskIoService;

        private IGrpcServer _server;

        public SystemServiceController(
            ISystemService systemService,
            IGrpcServerFactory serverFactory,
            IServerPortHelper serverPortHelper,
            ILogger<SystemServiceController> logger,
            IDiskIOService diskIoService)
        {
            _systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
            _serverFactory = serverFactory;
            _serverPortHelper = serverPortHelper;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _diskIoService = diskIoService;
        }

        public void Start()
        {
            _logger.LogInformation("BrabeZa SystemService Starting...");

            var location = new DiskFile(DiskArea.Communication, "AccessTokens", "SysService_AccessToken");
            var accessTokenExists = _diskIoService.IsFileExists(location);

            // Throwing here happens before any server is created, so host startup fails.
            if (!accessTokenExists)
            {
                _logger.LogCritical("Cannot find access token, exiting.");
                throw new InvalidOperationException("Access Token not present");
            }

            var accessToken = _diskIoService.ReadAllText(location);

            // The factory binds the SystemService behind the token interceptor with the service's TLS credentials.
            var portConfig = _serverPortHelper.GetPortConfig(ServiceType.SystemService);
            _server = _serverFactory.CreateService(portConfig.Url, portConfig.Port, accessToken);

            try
            {
                _server.Start();
            }
            catch (System.IO.IOException ex)
            {
                // The preferred port is taken: take any free port instead; the port file tells clients which.
                _logger.LogInformation(ex, "Default port used. Starting on a random available port");
                // Port 0 asks the operating system for any free port, and a new server is built
                // because the first one failed to bind.
                _server = _serverFactory.CreateService(portConfig.Url, 0, accessToken);
                _server.Start();
            }

            // The first bound port is the one published; after the fallback, this is the port the
            // operating system picked.
            var startedPort = _server.BoundPorts.FirstOrDefault();
            _serverPortHelper.UpdatePort(startedPort, ServiceType.SystemService);
            _logger.LogInformation($"BrabeZa SystemService Started at port {startedPort}");
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            Start();
            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            Stop();
            return Task.CompletedTask;
        }

        public void Stop()
        {
            try
            {
                _logger.LogInformation("Stopping System Service Server");
                // Wait with a timeout returns false after 15 seconds without throwing. A failure
                // inside KillAsync arrives wrapped in AggregateException and is logged below, as
                // is the exception when Start never set _server.
                _server.KillAsync().Wait(TimeSpan.FromSeconds(15));
            }
            catch (Exception e)
            {
                _logger.LogError(e.ToString());
            }
        }
    }
}
