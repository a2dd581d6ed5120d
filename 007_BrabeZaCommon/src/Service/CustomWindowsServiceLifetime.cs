using System;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace BrabeZa.Common.Service
{
    /// <summary>
    /// Replaces the default host lifetime so host shutdown and Windows service stop trigger each
    /// other.
    /// </summary>
    public class CustomWindowsServiceLifetime : IHostLifetime
    {
        private readonly IWindowsService _windowsService;
        private readonly IHostApplicationLifetime _applicationLifetime;
        private readonly IHostEnvironment _environment;
        private readonly ILogger _logger;
        private readonly HostOptions _hostOptions;

        private readonly ManualResetEventSlim _delayStop =
            new ManualResetEventSlim();

        public CustomWindowsServiceLifetime(
            IWindowsService windowsService,
            IHostEnvironment environment,
            IHostApplicationLifetime applicationLifetime,
            ILoggerFactory loggerFactory,
            IOptions<HostOptions> optionsAccessor)
        {
            _windowsService = windowsService ??
                              throw new ArgumentNullException(nameof(windowsService));
            _environment = environment
                ?? throw new ArgumentNullException(nameof(environment));
            _applicationLifetime = applicationLifetime ??
                                   throw new ArgumentNullException(nameof(applicationLifetime));
            _logger = loggerFactory.CreateLogger("Microsoft.Hosting.Lifetime");
            _hostOptions = (optionsAccessor ?? throw new ArgumentNullException(
                               nameof(optionsAccessor))).Value;
        }

        Task IHostLifetime.WaitForStartAsync(CancellationToken cancellationToken)
        {
            _applicationLifetime.ApplicationStarted.Register(() =>
            {
                _logger.LogInformation(
                    "Application started. Hosting environment: {envName}; Content root path: {contentRoot}",
                    _environment.EnvironmentName, _environment.ContentRootPath);
            });

            _applicationLifetime.ApplicationStopping.Register(() =>
            {
                _logger.LogInformation(
                    "Application is shutting down...");
            });

            _applicationLifetime.ApplicationStopped.Register(() =>
            {
                // Releases Stop once the host has fully stopped.
                _delayStop.Set();
            });


            if (cancellationToken.IsCancellationRequested)
            {
                return Task.FromCanceled(cancellationToken);
            }

            return Task.CompletedTask;
        }

        Task IHostLifetime.StopAsync(CancellationToken cancellationToken)
        {
            // Runs on another thread because ServiceBase.Stop calls OnStop, which blocks in Stop
            // waiting for ApplicationStopped; waiting here would deadlock host shutdown.
            Task.Run(() => _windowsService.Stop(), CancellationToken.None);
            return Task.CompletedTask;
        }

        public void Stop()
        {
            _applicationLifetime.StopApplication();
            // Waits at most ShutdownTimeout, so a hung host cannot block the service controller
            // forever.
            _delayStop.Wait(_hostOptions.ShutdownTimeout);
        }

        public void ForceStop()
        {
            _delayStop.Set();
        }
    }
}
