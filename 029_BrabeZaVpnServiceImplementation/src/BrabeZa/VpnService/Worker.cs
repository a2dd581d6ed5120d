/*
 * Hosts the VPN service as a background worker. On start, it launches health-checker
 * initialization and then a tunnel driver restart on a pool thread without awaiting them, so host
 * startup is not held up. The execute loop starts the controller and then logs a heartbeat each
 * minute until cancellation. On stop, it signals the controller and then continues base shutdown.
 */
using BrabeZa.VpnService.Implementation;
using BrabeZa.VpnService.Implementation.Lightway;
using BrabeZa.VpnService.Implementation.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Hosting;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrabeZa.VpnService
{
    public class Worker : BackgroundService
    {
        private readonly ILogger<Worker> _logger;
        private readonly ILightwayHealthChecker _lightwayHealthChecker;
        private readonly VpnServiceController _vpnServiceController;
        private readonly IDriverService _driverService;

        public Worker(ILogger<Worker> logger,
            ILightwayHealthChecker lightwayHealthChecker,
            VpnServiceController controller,
            IDriverService driverService)
        {
            _logger = logger;
            _lightwayHealthChecker = lightwayHealthChecker;
            _vpnServiceController = controller;
            _driverService = driverService;
        }

        public override Task StartAsync(CancellationToken cancellationToken)
        {
            // The returned task is discarded, so StartAsync returns before initialization or the
            // driver restart finishes.
            Task.Run(() =>
            {
                _lightwayHealthChecker.Initialize();
                _driverService.RestartBrabeZaTun();
            });
            return base.StartAsync(cancellationToken);
        }

        public override Task StopAsync(CancellationToken cancellationToken)
        {
            _logger.LogInformation("Worker STOPPING at: {time}", DateTimeOffset.Now);
            // This call is not awaited, so base shutdown proceeds without waiting for the
            // controller to stop.
            _vpnServiceController?.StopAsync(cancellationToken);
            return base.StopAsync(cancellationToken);
        }
        
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // The controller must finish starting before the heartbeat loop begins.
            await _vpnServiceController.StartAsync(stoppingToken);
            while (!stoppingToken.IsCancellationRequested)
            {
                _logger.LogInformation("Worker running at: {time}", DateTimeOffset.Now);
                try
                {
                    // Cancellation interrupts the one-minute wait immediately. The catch below
                    // turns that into a normal loop exit instead of an exception.
                    await Task.Delay(60 * 1000, stoppingToken);
                }
                catch (TaskCanceledException e)
                {
                    _logger.LogInformation("Ending sleep since service is being stopped", e);
                }
            }
            _logger.LogInformation("Worker exiting at: {time}", DateTimeOffset.Now);
        }
    }
}
