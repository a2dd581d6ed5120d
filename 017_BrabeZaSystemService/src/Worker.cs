/*
 * Runs as a hosted background service that starts the SystemServiceController when execution
 * begins and stops it when the host shuts down. ExecuteAsync starts the controller and then logs a
 * heartbeat every minute until the stopping token is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.SystemService.Implementation;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace  BrabeZa.SystemService
{
public class Worker : BackgroundService
    {
        private readonly ILogger<Worker> _logger;
        private readonly SystemServiceController _systemServiceController;

        public Worker(ILogger<Worker> logger, SystemServiceController systemServiceController)
        {
            _logger = logger;
            // A null controller is rejected here, so ExecuteAsync can call Start without a check.
            _systemServiceController = systemServiceController ??
                                       throw new ArgumentNullException(nameof(systemServiceController));
        }

        public override Task StopAsync(CancellationToken cancellationToken)
        {
            // The controller is stopped first, then base.StopAsync cancels the stopping token and
            // waits for ExecuteAsync to finish.
            _systemServiceController?.Stop();
            return base.StopAsync(cancellationToken);
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            _systemServiceController.Start();
            // This loop is just to make logs more consistent to know the app is listening for stop request at the pre-defined interval i.e: 1 miniute
            while (!stoppingToken.IsCancellationRequested)
            {
                _logger.LogInformation("Worker running at: {time}", DateTimeOffset.Now);
                try
                {
                    // Cancelling the token during this delay throws TaskCanceledException.
                    // Catching it lets the loop re-check the token and exit normally instead of
                    // faulting the task.
                    await Task.Delay(60000, stoppingToken);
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
