/*
 * Runs the core controller as a hosted background service: it starts the controller once, then
 * logs a heartbeat every minute until shutdown is requested. On shutdown, the controller's Stop
 * runs before the base stop cancels the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.AppService.Implementation;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace BrabeZa.AppService
{
    public class Worker : BackgroundService
    {
        private readonly ILogger<Worker> _logger;
        private readonly CoreServiceController _coreServiceController;

        public Worker(ILogger<Worker> logger, CoreServiceController coreServiceController)
        {
            _logger = logger;
            _coreServiceController = coreServiceController;
        }

        public override Task StopAsync(CancellationToken cancellationToken)
        {
            _coreServiceController?.Stop();
            return base.StopAsync(cancellationToken);
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            _coreServiceController.Start();
            while (!stoppingToken.IsCancellationRequested) {
                _logger.LogInformation("Worker running at: {time}", DateTimeOffset.Now);
                try
                {
                    // The 60000 ms wait is one minute. Passing the token ends the wait early with
                    // TaskCanceledException during shutdown.
                    await Task.Delay(60000, stoppingToken);
                }
                catch (TaskCanceledException e)
                {
                    // Catching the cancellation lets the loop re-check the token and exit
                    // normally, so the exit message still gets logged.
                    _logger.LogInformation("Ending sleep since service is being stopped", e);
                }
            }

            _logger.LogInformation("Worker exiting at: {time}", DateTimeOffset.Now);
        }
    }
}
