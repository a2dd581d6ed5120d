/*
 * Extension methods on IHostBuilder that assemble a Windows service host: shared singletons,
 * configuration sources, Serilog and Sentry logging, a parameters file, gRPC streaming and the
 * auto-updater. Most methods only queue delegates on the builder, so their work runs when the host
 * is built. Sentry's folder paths, the updater restart file and the event-log entry in
 * AddSharedConfiguration are fixed at call time instead. The Sentry, cache-manager and updater
 * registrations resolve IDiskIOService, which AddSharedServices registers. JSON files go through
 * AddJsonFileToConfig, which test-builds the configuration as each file is added.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using BrabeZa.Common.Diagnostics;
using BrabeZa.Common.Logging;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.Diagnostics;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using BrabeZa.Common.Shared.Sentry;
using BrabeZa.Common.Shared.System;
using BrabeZa.Common.Shared.Threading;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using Microsoft.Extensions.Logging;
using Serilog;
using BrabeZa.Common.Sentry;
using NORVALIN.Updater.Helper;
using NORVALIN.Updater.Helper.Impersonation;
using NORVALIN.Updater.Interfaces;
using NORVALIN.Updater.RestartManager;
using NORVALIN.Updater.RestartManager.Configuration;
using NORVALIN.Updater.UpdaterStrategies.WyUpdate;
using NORVALIN.Updater.UpdaterStrategies.WyUpdate.Configuration;
using NORVALIN.Updater.Configuration;
using System.Net.Http;
using BrabeZa.Common.Grpc;
using BrabeZa.Common.Management;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.Service;
using BrabeZa.Services.Common;
using NORVALIN.Updater;
using Sentry.Extensions.Logging;

namespace BrabeZa.Common.Service
{
    /// <summary>
    /// Service builder extension to adds/creates a windows service
    /// </summary>
    public static class ServiceBuilder
    {
        /// <summary>
        /// Static, so one instance serves every method, including delegates that run before
        /// dependency injection is available.
        /// </summary>
        private static readonly BuildConfigurationHelper _buildHelper = new BuildConfigurationHelper();
        /// <summary>
        /// Writes progress and failures to the Windows event log, which is usable before host
        /// logging is configured; every entry here uses event id 101, except the configuration-file
        /// error, which uses 1.
        /// </summary>
        private static readonly EventLogLogger _eventLogLogger = new EventLogLogger();
        /// <summary>
        /// Adds the core shared services also addes the services to the Windows services.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <returns>The global iHostBuilder</returns>
        public static IHostBuilder AddSharedServices(this IHostBuilder builder)
        {
            // The lambda runs when the host builds its services, so the event-log entry at its end
            // marks that point and not the call to this method.
            return builder.ConfigureServices(services =>
            {
                services.AddSingleton<IBuildConfigurationHelper, BuildConfigurationHelper>();
                services.AddSingleton<IAppVersionHelper, AppVersionHelper>();
                services.AddSingleton<IDiskIOService, DiskIOService>();
                services.AddSingleton<ISyncContext, SyncContext>();
                services.AddSingleton<ISchedulerProvider, SchedulerProvider>();
                services.AddSingleton<ITaskFactory, Shared.Threading.TaskFactory>();
                services.AddSingleton<ITimeService, TimeService>();
                services.AddSingleton<IProcessService, ProcessService>();
                services.AddSingleton<IWmiService, WmiService>();
                services.AddSingleton<IJwtTokenParser, JwtTokenParser>();

                // shared interfaces
                services.AddSingleton<IFactory<CancellationTokenSource>, Factory<CancellationTokenSource>>();
                services.AddSingleton<IFactory<ManualResetEventSlim>, Factory<ManualResetEventSlim>>();
                services.AddSingleton<ICustomObjectFactory<AutoResetEvent>, CustomObjectFactory<AutoResetEvent>>();

                _eventLogLogger.WriteEntry("Adding Shared Services Completed", EventLogEntryType.Information,
                    101);
            });
        }

        public static IHostBuilder AddSharedConfiguration(this IHostBuilder builder, string serviceName, bool isRunningAsIntTest, string[] args)
        {
            // The host lifetime is replaced by WindowsServiceLifetime only when the process runs
            // as a Windows service; otherwise the host keeps the lifetime it already has.
            if (WindowsServiceHelpers.IsWindowsService())
            {
                builder.ConfigureServices((_, s) => s.AddSingleton<IHostLifetime, WindowsServiceLifetime>());
            }

            // Written as soon as this method is called, before any of the configuration delegates
            // below run.
            _eventLogLogger.WriteEntry("Adding Configuration Completed", EventLogEntryType.Information, 101);

            return builder
                .UseContentRoot(AppContext.BaseDirectory)
                .ConfigureHostConfiguration(configHost =>
                {
                    // Environment variables with the BELVINEX_ prefix and command-line arguments
                    // can override settings only in internal builds.
                    if (_buildHelper.BuildConfig.IsInternal())
                    {
                        // The prefix is stripped and double underscores become section separators,
                        // so BELVINEX_Section__Key is read as Section:Key.
                        configHost.AddEnvironmentVariables("BELVINEX_");
                        configHost.AddCommandLine(args);
                    }

                    // Installed builds read the settings file from the program area's services
                    // folder; debug builds and integration tests use the bare file name instead,
                    // for a service named Sync that is BrabeZa.Sync.settings.json.
                    if (!_buildHelper.IsDebug && !isRunningAsIntTest)
                    {
                        var serviceSettingLocation = new DiskLocation(DiskArea.Program, "services",
                            $"BrabeZa.{serviceName}.settings.json");

                        // Not optional, so a file that fails to load is deleted by
                        // AddJsonFileToConfig and the exception propagates out of host
                        // configuration.
                        AddJsonFileToConfig(configHost, serviceSettingLocation, optional: false, reloadOnChange: true);
                    }
                    else
                    {
                        // This path skips AddJsonFileToConfig, so no test build or deletion
                        // happens for this file.
                        configHost.AddJsonFile($"BrabeZa.{serviceName}.settings.json",
                            optional: false, reloadOnChange: true);
                    }

                    _eventLogLogger.WriteEntry("Configure Host Configuration Completed", EventLogEntryType.Information,
                        101);
                })
                .UseDefaultServiceProvider((context, options) =>
                {
                    // Build-time and scope validation of registrations are both on only in the
                    // Development environment.
                    options.ValidateOnBuild = options.ValidateScopes = context.HostingEnvironment.IsDevelopment();
                });
        }

        public static IHostBuilder AddLogging(this IHostBuilder builder)
        {
            return builder.ConfigureLogging((hostContext, loggingBuilder) =>
                {
                    try
                    {
                        // Returning here leaves the lambda before the completion entry below, so
                        // release builds add no Serilog provider and log no completion.
                        if (_buildHelper.IsRelease)
                        {
                            return;
                        }

                        // Serilog takes its sinks and levels from the host configuration, so the
                        // settings JSON decides where log events go.
                        var serilogConfiguration =
                            new LoggerConfiguration()
                                .ReadFrom.Configuration(hostContext.Configuration)
                                .Enrich.FromLogContext();

                        // Optional Logging
                        if (_buildHelper.BuildConfig.HasOptionalLogging())
                        {
                            // Builds with optional logging drop every event unless EnableLogging
                            // is true; the flag is read for each event, and a missing key reads as
                            // false, so nothing is logged.
                            serilogConfiguration.Filter
                                .ByIncludingOnly(_ => hostContext.Configuration.GetValue<bool>("EnableLogging"));
                        }
                        // The global static logger and the MEL provider share this one instance.
                        Log.Logger = serilogConfiguration.CreateLogger();
                        loggingBuilder.AddSerilog(Log.Logger);
                    }
                    catch (Exception)
                    {
                        // The failure is recorded but not rethrown, so host startup continues.
                        _eventLogLogger.WriteEntry("Error in Configure Logging", EventLogEntryType.Information, 101);
                    }

                    _eventLogLogger.WriteEntry("Configure Logging Completed", EventLogEntryType.Information, 101);
                })
                .ConfigureServices((hostContext, services) =>
                {
                    // Registered in every build, including release builds that skip Serilog above.
                    services.AddSingleton<ILogSettings, LogSettings>();
                });
        }

        #region Parameters

        /// <summary>
        /// Adds the shared Parameters.json from the ProgramData area's Parameters folder as an
        /// optional, reloadable host configuration source; a missing file is ignored and a file
        /// that fails to load is deleted without stopping startup.
        /// </summary>
        public static IHostBuilder AddParameter(this IHostBuilder builder)
        {
            return builder
                .UseContentRoot(AppContext.BaseDirectory)
                .ConfigureHostConfiguration(configHost =>
                {
                    var parametersSettingLocation = new DiskLocation(DiskArea.ProgramData, "Parameters",
                        "Parameters.json");

                    AddJsonFileToConfig(configHost, parametersSettingLocation, optional: true, reloadOnChange: true);
                })
                .UseDefaultServiceProvider((context, options) =>
                {
                    options.ValidateOnBuild = options.ValidateScopes = context.HostingEnvironment.IsDevelopment();
                });
        }

        #endregion

        #region Sentry

        /// <summary>
        /// Adds Sentry settings and custom logger.
        /// </summary>
        /// <param name="builder">Service builder.</param>
        /// <param name="serviceName">Service name.</param>
        /// <returns></returns>
        public static IHostBuilder AddSentry(this IHostBuilder builder, string serviceName)
        {
            // For a service named Sync the folder is Sentry\Sync under the ProgramData area, and
            // the stats file is Stats.json inside it.
            var sentryFolder = new DiskFolder(DiskArea.ProgramData, $@"Sentry\{serviceName}");
            var sentryStatsFile = sentryFolder.CombineFile("Stats.json");

            return builder
                .ConfigureLogging((hostContext, loggingBuilder) =>
                {
                    loggingBuilder.AddSentry(options =>
                    {
                        // Sentry will be initialized elsewhere for now.
                        options.InitializeSdk = false;
                    });
                })
                .ConfigureHostConfiguration(configHost =>
                {
                    // Optional and reloadable, so stats saved to this file flow back into
                    // SentryStats, which binds from the root configuration below.
                    AddJsonFileToConfig(configHost, sentryStatsFile, true, true);
                })
                .ConfigureServices((hostContext, services) =>
                {
                    // Binding runs in order: root keys first, then the Sentry section, whose
                    // values overwrite root values of the same name, then Configure, which is
                    // applied last.
                    services.AddOptions<SentrySettings>()
                        .Bind(hostContext.Configuration)
                        .Bind(hostContext.Configuration.GetSection("Sentry"))
                        .Configure(x =>
                        {
                            // The cache folder is set to the per-service folder computed above,
                            // whatever the configuration says.
                            x.CacheFolder = sentryFolder;
                            // Non-positive values fall back: a configured limit of 0 becomes 50
                            // while 120 stays 120, and a zero or negative reset time takes
                            // SentrySettings.DefaultThrottlingResetTime.
                            x.ThrottlingLimit = x.ThrottlingLimit > 0 ? x.ThrottlingLimit : 50;
                            x.ThrottlingResetTime = x.ThrottlingResetTime > TimeSpan.Zero
                                ? x.ThrottlingResetTime
                                : SentrySettings.DefaultThrottlingResetTime;
                        });

                    services.AddOptions<SentryStats>()
                        .Bind(hostContext.Configuration);

                    // Stats are stored as JSON in the same file that feeds configuration, through
                    // the disk service registered by AddSharedServices.
                    services.AddSingleton<IStorage<SentryStats>>(c =>
                        new JsonFileStorage<SentryStats>(c.GetRequiredService<IDiskIOService>(), sentryStatsFile));

                    services.AddSingleton<ISentryManager, SentryManager>();
                    services.AddSingleton<ISentrySdkProxy, SentrySdkProxy>();

                    services.AddSingleton<ISentryMinidumpEventGenerator, SentryMinidumpEventGenerator>();
                    services.AddSingleton<ISentryThrottler, SentryThrottler>();
                    services.AddSingleton<ISentryCacheManager, SentryCacheManager>();
                    // Typed client for minidump uploads whose requests time out after three
                    // minutes instead of HttpClient's default of 100 seconds.
                    services.AddHttpClient<ISentryMinidumpUploader, SentryMinidumpUploader>(client =>
                    {
                        client.Timeout = TimeSpan.FromMinutes(3);
                    });

                    // Lets Sentry's internal diagnostics be resolved from the container as
                    // SentryInternalLogger, which writes them through MEL.
                    services.AddSingleton<global::Sentry.Extensibility.IDiagnosticLogger, SentryInternalLogger>();

                    _eventLogLogger.WriteEntry("Sentry Configure Services Completed", EventLogEntryType.Information, 101);

            });
        }

        #endregion

        #region GRPC

        /// <summary>
        /// Adds grpc server.
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        public static IHostBuilder AddGrpcServer(this IHostBuilder builder)
        {
            // Only the stream factory is registered, and the same builder is returned for
            // chaining.
            builder.ConfigureServices(services =>
            {
                services.AddSingleton<IGrpcStreamFactory, GrpcStreamFactory>();
            });

            return builder;
        }
        #endregion

        #region Updater
        public static IHostBuilder AddUpdater(this IHostBuilder builder)
        {
            // Fixed at call time in the ProgramData area's AutoUpdate folder, and used by the
            // restart storage registered below.
            var updaterRestartFile = new DiskFile(DiskArea.ProgramData, @"AutoUpdate", "BrabeZa.AutoUpdate.RestartApps.json");

            return builder.ConfigureServices((hostContext, services) =>
            {
                var updaterBuilder = services.AddOptions<UpdaterConfiguration>();

                // Only internal builds bind the Updater section; other builds get
                // UpdaterConfiguration with its default values.
                if (_buildHelper.BuildConfig.IsInternal())
                {
                    updaterBuilder.Bind(hostContext.Configuration.GetSection("Updater"));
                }

                services.AddSingleton<IUpdaterSettings, UpdaterSettings>();
                services.AddSingleton<IApplicationHelper, ApplicationHelper>();
                services.AddSingleton<IWyUpdater, WyUpdater>();
                services.AddSingleton<IProcessHelper, ProcessHelper>();
                services.AddSingleton<IEnvironmentHelper, EnvironmentHelper>();
                services.AddSingleton<IImpersonationHelper, ImpersonationHelper>();
                services.AddSingleton<IWyUpdateConfiguration, WyUpdateConfiguration>();
                services.AddSingleton<IProcessStore, ProcessStore>();
                // Restart entries are read and written as JSON through IDiskIOService, which
                // AddSharedServices registers.
                services.AddSingleton<IStorage<RestartConfigurationList>>(c =>
                    new JsonFileStorage<RestartConfigurationList>(c.GetRequiredService<IDiskIOService>(), updaterRestartFile));
                services.AddSingleton<IApplicationRestartManager, ApplicationRestartManager>();

            });
        }

        #endregion


        #region Utilities

        /// <summary>
        /// Adds a json file to configuration
        /// </summary>
        /// <param name="builder">Host builder</param>
        /// <param name="diskLocation">Location of the json file.</param>
        /// <param name="optional">Ignore file not exist.</param>
        /// <param name="reloadOnChange">Reload configuration if file been changed.</param>
        /// <returns></returns>
        private static IConfigurationBuilder AddJsonFileToConfig(IConfigurationBuilder builder, DiskLocation diskLocation, bool optional = false, bool reloadOnChange = false)
        {
            // The file is registered with the given optional and reload settings; optional also
            // decides what happens when the test build below fails.
            builder.AddJsonFile($"{diskLocation}", optional: optional, reloadOnChange: reloadOnChange);

            // Building forces every source added so far to load, so a missing required file or
            // malformed JSON throws now instead of when the host builds; the built result is
            // discarded.
            try
            {
                // Test building the configuration
                builder.Build();
            }
            catch (Exception ex)
            {
                // Logged as an error with event id 1, since host logging does not exist yet.
                _eventLogLogger.WriteEntry($"{ex} on building config {diskLocation}", EventLogEntryType.Error, 1);

                // Try to delete it.
                new DiskIOService(Microsoft.Extensions.Logging.Abstractions.NullLogger<DiskIOService>.Instance).DeleteFile(diskLocation);

                // Rethrow if not optional file.
                if (!optional)
                {
                    // A required file stops startup with the original exception; an optional one,
                    // once deleted, counts as absent on later builds and the host starts without
                    // it.
                    throw;
                }
            }

            // Returns the same builder it was given.
            return builder;
        }
        #endregion

    }
}
