using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Sentry;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using ServiceType = BrabeZa.Common.Shared.IO.ServiceType;

namespace BrabeZa.Common.Service
{
    /// <summary>
    /// Hosts the generic host inside a Windows service, and can also run from a console or an
    /// integration test.
    /// </summary>
    public abstract class CustomWindowsService : ServiceBase, IWindowsService
    {
        public IServiceProvider ServiceProvider;

        protected readonly BuildConfigurationHelper
            BuildHelper = new BuildConfigurationHelper();

        private readonly CancellationTokenSource
            _serviceStopCancellationTokenSource;

        private CustomWindowsServiceLifetime _lifetime;
        private ILogger<CustomWindowsService> _logger;
        private bool _isRunningAsIntTest;

        protected CustomWindowsService()
        {
            // Lets the service receive system shutdown notifications, not just explicit stops.
            CanShutdown = true;
            _serviceStopCancellationTokenSource = new CancellationTokenSource();
        }

        protected CancellationToken ServiceStopCancellationToken =>
            _serviceStopCancellationTokenSource.Token;

        public abstract string ServiceDescription { get; }
        public abstract ServiceType ServiceType { get; }

        public void RunAsConsole(string[] args)
        {
            OnStart(args);
            Console.WriteLine("Press <Enter> to exit");
            if (Console.ReadLine() == null)
            {
                // No standard input (a background start): run until SIGINT or SIGTERM.
                WaitForStopSignal();
            }
            OnStop();
        }

        private static void WaitForStopSignal()
        {
            using var stopRequested = new ManualResetEventSlim();
            Action<PosixSignalContext> onSignal = context =>
            {
                context.Cancel = true;
                stopRequested.Set();
            };
            using var sigInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal);
            using var sigTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal);
            stopRequested.Wait();
        }

        /// <summary>
        /// Blocks the calling thread until the token is cancelled, then stops the service.
        /// </summary>
        public void RunAsIntTests(CancellationToken cancellationToken)
        {
            _isRunningAsIntTest = true;
            OnStart(new string[] { });

            cancellationToken.WaitHandle.WaitOne(); //Stop program

            OnStop();
            _isRunningAsIntTest = false;
        }

        /// <summary>
        /// async void: OnStart returns to the service controller at the first await while the host
        /// keeps running, and exceptions thrown after that reach the unhandled exception handler.
        /// </summary>
        protected override async void OnStart(string[] args)
        {
            Console.WriteLine($"OnStart ... ");

            var hostBuilder = CreateHostBuilder(args);
            var host = hostBuilder.Build();
            ServiceProvider = host.Services;
            _logger = host.Services.GetRequiredService<ILogger<CustomWindowsService>>();
            _logger.LogInformation(new string('*', 80));
            _logger.LogInformation($"Starting service: {ServiceDescription}");
            _logger.LogInformation(
                $"Version: {GetType().Assembly.GetName().Version}");
            _logger.LogInformation(new string('*', 80));

            _logger.LogInformation("Service Startup: Configuring Exception Handling");
            ConfigureExceptionHandling();

            // The upload runs in the background so startup does not wait on it; the stop token
            // only keeps it from starting if the service is already stopping.
            _ = Task.Run(async () =>
                {
                    _logger.LogInformation("Service Startup: MinidumpUploader started ...");
                    await host
                        .Services
                        .GetRequiredService<ISentryMinidumpUploader>()
                        .UploadMinidumpsAsync(ServiceType, "");
                    _logger.LogInformation("Service Startup: MinidumpUploader finalized!");
                },
                ServiceStopCancellationToken).ContinueWith(tsk =>
            {
                if (tsk.Exception != null)
                {
                    _logger.LogError(tsk.Exception,
                        "Service Startup: MinidumpUploader exception occured!");
                }
            }, TaskContinuationOptions.NotOnRanToCompletion);

            var sentry = host.Services.GetRequiredService<ISentryManager>();

            _logger.LogInformation("Constructed ISentryManager");

            _lifetime = host.Services.GetRequiredService<CustomWindowsServiceLifetime>();
            // Sentry stays initialised for the whole host run and is disposed only after RunAsync
            // returns.
            using (sentry.Init())
            {
                _logger.LogInformation("Initialized Sentry");
                await host.RunAsync();
            }
        }

        protected abstract IHostBuilder ConfigureHost(IHostBuilder hostBuilder);

        protected override void OnStop()
        {
            // Cancels before asking the lifetime to stop, so background work sees the stop before
            // shutdown blocks.
            _serviceStopCancellationTokenSource.Cancel();
            _lifetime?.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases a Stop call still waiting for ApplicationStopped, so disposal is not
                // held up until the shutdown timeout.
                _lifetime?.ForceStop();
            }

            base.Dispose(disposing);
        }

        private IHostBuilder CreateHostBuilder(string[] args)
        {
            var hostBuilder = new HostBuilder()
                .AddSharedServices()
                // AddSharedConfiguration must run before AddLogging https://stackoverflow.com/a/51011115
                // and before AddSentry for reverse reasons
                .AddSharedConfiguration(ServiceName, _isRunningAsIntTest, args)
                .AddParameter()
                .AddLogging()
                .AddSentry(ServiceName)
                .ConfigureServices((_, services) =>
                {
                    ConfigureSharedServices(services);
                });
            // The subclass configures last, so it can add to or override the shared registrations.
            ConfigureHost(hostBuilder);

            return hostBuilder;
        }

        private void ConfigureSharedServices(IServiceCollection services)
        {
            services.AddSingleton<IWindowsService>(this); // Required for Stop/Start of service
            services.AddSingleton<CustomWindowsServiceLifetime>();
            // Both registrations resolve to the same singleton, so the host uses the instance the
            // service stops through.
            services.AddSingleton<IHostLifetime>(s => s.GetRequiredService<CustomWindowsServiceLifetime>());
            services.AddSingleton<IStorage<AppServicePortConfiguration>, JsonFileStorage<AppServicePortConfiguration>>((c) =>
            {
                return new JsonFileStorage<AppServicePortConfiguration>(
                    c.GetRequiredService<IDiskIOService>(),
                    new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.AppService.port.json"));
            });
            services.AddSingleton<IStorage<VpnServicePortConfiguration>, JsonFileStorage<VpnServicePortConfiguration>>((c) =>
            {
                return new JsonFileStorage<VpnServicePortConfiguration>(
                    c.GetRequiredService<IDiskIOService>(),
                    new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.VpnService.port.json"));
            });
            services.AddSingleton<IStorage<SystemServicePortConfiguration>, JsonFileStorage<SystemServicePortConfiguration>>((c) =>
            {
                return new JsonFileStorage<SystemServicePortConfiguration>(
                    c.GetRequiredService<IDiskIOService>(),
                    new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.SystemService.port.json"));
            });
        }

        private void ConfigureExceptionHandling()
        {
            // Under NUnit the process is not exited, so one test run's crash does not end the
            // runner.
            var isRunningFromNUnit =
                AppDomain.CurrentDomain
                    .GetAssemblies()
                    .Any(a => a.FullName.ToLowerInvariant()
                        .StartsWith("nunit.framework"));
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                _logger.LogError(e.ExceptionObject as Exception, "Unhandled error");

                if (isRunningFromNUnit)
                    return;

                // Only beta and release builds terminate on an unhandled exception; other builds
                // log it and carry on.
                if (!(BuildHelper.IsBeta || BuildHelper.IsRelease))
                    return;

                Environment.Exit(-1);
            };
        }


        void IWindowsService.Stop()
        {
            Stop();
        }
    }
}
