/*
 * Builds and runs a generic host for a service, with subclasses registering their services and
 * optionally hooking run and stop. CreateHost must be called first: it builds the host and
 * resolves the logger that Run and the exception handler use. Configuration comes from JSON files
 * under the application base directory. Logging goes through Serilog outside release builds and
 * through Sentry without initializing its SDK.
 */
using System;
using System.Linq;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.IO;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyModel;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using Microsoft.Extensions.Logging;
using Sentry.Extensions.Logging;
using Serilog;
using Serilog.Extensions.Logging;

namespace BrabeZa.Services.Common
{
    public abstract class ServiceBootstrapper
    {
        protected readonly BuildConfigurationHelper _buildHelper = new BuildConfigurationHelper();

        protected IHost _host;

        public string ServiceName { get; set; }

        public string ServiceDescription { get; set; }

        private ILogger<ServiceBootstrapper> _logger;

        public IServiceProvider Services
        {
            get { return _host.Services; }
        }

        protected abstract void ConfigureServices(IConfiguration configuration, IServiceCollection services);

        public void CreateHost(string[] args)
        {
            var builder = new HostBuilder();

            // Under a Windows service, this lifetime replaces the default one, so the service
            // control manager drives host start and stop.
            if (WindowsServiceHelpers.IsWindowsService())
            {
                builder.ConfigureServices((_, s) => s.AddSingleton<IHostLifetime, WindowsServiceLifetime>());
            }

            _host = builder
                .UseContentRoot(AppContext.BaseDirectory)
                .ConfigureLogging((hostContext, loggingBuilder) =>
                {
                    ConfigureLogging(hostContext.Configuration, loggingBuilder);
                    loggingBuilder.AddSentry(options => options.InitializeSdk = false);
                })
                .ConfigureHostConfiguration(configHost =>
                {
                    // DOTNET_-prefixed environment variables reach host configuration only in
                    // debug builds.
                    if(_buildHelper.IsDebug)
                    {
                        configHost.AddEnvironmentVariables(prefix: "DOTNET_");
                    }

                    // ServiceName is read when Build invokes this callback, so it must be set
                    // before CreateHost. This file and the shared one are required and reload on
                    // change; Parameters.json is optional.
                    configHost.AddJsonFile($"BrabeZa.{ServiceName}.settings.json", false, true);
                    configHost.AddJsonFile("BrabeZa.services.json", false, true);
                    configHost.AddJsonFile(new DiskLocation(DiskArea.ServiceSettingsRoot, "Parameters", "Parameters.json").ToString(), true, true);
                })
                .UseDefaultServiceProvider((context, options) =>
                {
                    // Scope and build-time validation happen only in the Development environment.
                    options.ValidateOnBuild = options.ValidateScopes = context.HostingEnvironment.IsDevelopment();
                })
                .ConfigureServices((hostContext, services) =>
                {
                    ConfigureServices(hostContext.Configuration, services);
                })
                .Build();

            // This has to follow Build, because it resolves the logger from the built host's
            // services.
            ConfigureExceptionHandling();
        }

        public void Stop()
        {
            OnStop();
            // Waits at most 30 seconds. If stopping takes longer, Stop returns anyway, and the
            // wait's result is not checked.
            var t = _host.StopAsync();
            t.Wait(TimeSpan.FromSeconds(30));
        }

        public void Run()
        {
            OnRun();

            _logger.LogInformation(string.Concat(Enumerable.Repeat("*", 80)));
            _logger.LogInformation("Starting service: " + ServiceDescription);
            _logger.LogInformation($"Version: {GetType().Assembly.GetName().Version}");
            _logger.LogInformation(string.Concat(Enumerable.Repeat("*", 80)));
            
            // Blocks until the host shuts down.
            _host.Run();
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnRun()
        {
        }

        protected virtual void ConfigureLogging(IConfiguration configuration, ILoggingBuilder loggingBuilder)
        {
            try
            {
                // Release builds get no Serilog provider. An exception while building the Serilog
                // configuration is swallowed, leaving logging without Serilog.
                if (_buildHelper.IsRelease)
                    return;

                var loggerConfiguration = new LoggerConfiguration()
                    .ReadFrom.Configuration(configuration)
                    .Enrich.FromLogContext();
                if(_buildHelper.BuildConfig.HasOptionalLogging())
                {
                    // The flag is read on every event, so a reloaded settings value takes effect
                    // without a restart. If EnableLogging is missing, it reads as false and every
                    // event is dropped.
                    loggerConfiguration.Filter.ByIncludingOnly(_ => configuration.GetValue<bool>("EnableLogging"));
                }

                Log.Logger = loggerConfiguration.CreateLogger();
                
                loggingBuilder.AddSerilog(Log.Logger);
            }
            catch (Exception)
            {
            }
        }

        private void ConfigureExceptionHandling()
        {
            _logger = Services.GetRequiredService<ILogger<ServiceBootstrapper>>();

            // Matches any loaded assembly whose full name, lowercased, starts with
            // nunit.framework.
            var isRunningFromNUnit = AppDomain.CurrentDomain.GetAssemblies().Any(a => a.FullName.ToLowerInvariant().StartsWith("nunit.framework"));

            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(
                (s, e) =>
                {
                    _logger.LogError(e.ExceptionObject as Exception, "Unhandled error");

                    if(isRunningFromNUnit)  // Tests need to see exceptions in order to fail properly
                        return;

                    // Any other unhandled exception ends the process with exit code -1 once it is
                    // logged.
                    Environment.Exit(-1);
                }
            );
        }
    }
}
