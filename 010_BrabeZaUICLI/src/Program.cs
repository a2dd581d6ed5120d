/*
 * Entry point that wires up dependency injection, logging and storage, then hands the arguments to
 * CommandLineProcessor. Configure registers configuration, a Serilog-backed logger, the gRPC
 * client plumbing, JSON file storages for service ports, and every command handler as a singleton.
 * Main builds the provider, resolves the processor and returns its exit code, or 1 if anything
 * throws. Fatal errors go through LogError, which uses the container's logger when it can and the
 * console otherwise. The static provider is shared by Main, the unhandled-exception hook and
 * LogError, and is disposed when Main ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using BrabeZa.Common.Shared.Service;
using BrabeZa.UI.CLI.Handlers;
using BrabeZa.UI.CLI.Handlers.LaunchOnStartup;
using BrabeZa.UI.CLI.Handlers.Preferences;
using BrabeZa.UI.CLI.StandIns;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Serilog;
using ILogger = Serilog.ILogger;

namespace BrabeZa.UI.CLI
{
    public static class Program
    {
        /// <summary>
        /// Static so that OnUnhandledException and LogError can reach it. It stays null until
        /// BuildServiceProvider succeeds.
        /// </summary>
        private static ServiceProvider _serviceProvider;

        public static async Task<int> Main(string[] args)
        {
            // Hooked before anything else runs, so exceptions outside the try block still reach
            // LogError.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

            try
            {
                var services = new ServiceCollection();
                Configure(services);
                _serviceProvider = services.BuildServiceProvider();

                // Resolving the processor constructs it and every handler singleton it needs, so a
                // registration or constructor failure lands in the catch below.
                var app = _serviceProvider.GetRequiredService<CommandLineProcessor>();
                return await app.Process(args);
            }
            catch (Exception ex)
            {
                // Runs before the finally block disposes the provider, so the container's logger
                // is still usable here.
                LogError(ex);
            }
            finally
            {
                // With AddSerilog(dispose: true), disposing the provider also closes the Serilog
                // logger. This flushes events still queued in the async sink.
                _serviceProvider?.Dispose();
            }

            // Reached only after an exception was caught above.
            return 1;
        }

        public static IServiceCollection Configure(this IServiceCollection services)
        {
            // The port value is supplied in memory under the key System:AppService:Port rather
            // than read from a file or the environment.
            var configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string>
                {
                    {"System:AppService:Port", "2020"}
                })
                .Build();

            services.AddOptions().AddSingleton(configuration);

            services.AddLogging(loggingBuilder =>
            {
                // AddLogging calls this callback at once, so the global Log.Logger is replaced
                // during Configure, before the provider is built.
                Log.Logger = new LoggerConfiguration()
                    .MinimumLevel.Debug()
                    .WriteTo.Async(config => WriteToFile(config))
                    .CreateLogger();

                loggingBuilder.AddSerilog(dispose: true);
            });

            services.AddSingleton<IAppServiceClientFactory, AppServiceClientFactory>()
                .AddSingleton<IGrpcChannelFactory, GrpcChannelFactory>()
                .AddSingleton<IGrpcCredentialProvider, GrpcCredentialProvider>()
                .AddSingleton<IManagedSubscriptionFactory, ManagedSubscriptionFactory>()
                .AddSingleton<IDiskIOService, DiskIOService>()
                .AddSingleton<IServerPortHelper, ServerPortHelper>();

            // Each of these three storages is created lazily on first resolution, reading and
            // writing its own JSON file under the Grpc area's Ports folder.
            services.AddSingleton<IStorage<AppServicePortConfiguration>>(c =>
                new JsonFileStorage<AppServicePortConfiguration>(
                    c.GetRequiredService<IDiskIOService>(),
                    new DiskFile(DiskArea.Grpc, "Ports",
                        "BrabeZa.AppService.port.json")));

            services.AddSingleton<IStorage<VpnServicePortConfiguration>>(c =>
                new JsonFileStorage<VpnServicePortConfiguration>(
                    c.GetRequiredService<IDiskIOService>(),
                    new DiskFile(DiskArea.Grpc, "Ports",
                        "BrabeZa.VpnService.port.json")));

            services.AddSingleton<IStorage<SystemServicePortConfiguration>>(c =>
                new JsonFileStorage<SystemServicePortConfiguration>(
                    c.GetRequiredService<IDiskIOService>(),
                    new DiskFile(DiskArea.Grpc, "Ports",
                        "BrabeZa.SystemService.port.json")));

            services.AddSingleton<IListHandler, ListHandler>()
                .AddSingleton<IConnectHandler, ConnectHandler>()
                .AddSingleton<IDisconnectHandler, DisconnectHandler>()
                .AddSingleton<IActivateHandler, ActivateHandler>()
                .AddSingleton<IActivationStatusHandler, ActivationStatusHandler>()
                .AddSingleton<IActivationStatusWithReasonHandler, ActivationStatusWithReasonHandler>()
                .AddSingleton<IStatusHandler, StatusHandler>()
                .AddSingleton<IProtocolHandler, ProtocolHandler>()
                .AddSingleton<INetworkLockHandler, NetworkLockHandler>()
                .AddSingleton<ISignOutHandler, SignOutHandler>()
                .AddSingleton<IDiagnosticsHandler, DiagnosticsHandler>()
                .AddSingleton<IPreferencesHandler, PreferencesHandler>()
                .AddSingleton<ILightwayTurboHandler, LightwayTurboHandler>()
                .AddSingleton<IPkfTunnelsHandler, PkfTunnelsHandler>()
                .AddSingleton<IParametersJsonSerializer, ParametersJsonSerializer>()
                .AddSingleton<CommandLineProcessor>()
                .AddSingleton<ParametersJsonConverter>()
                .AddSingleton<IAppServiceEventSink, AppServiceEventSink>()
                .AddSingleton<ISetSoldavelHandler, SetSoldavelHandler>()
                .AddSingleton<IClientPathProvider, ClientPathProvider>()
                .AddSingleton<IUserRunRegistryStorage>(c => OperatingSystem.IsWindows()
                    ? ActivatorUtilities.CreateInstance<UserRunRegistryStorage>(c)
                    : ActivatorUtilities.CreateInstance<UserRunFileStorage>(c))
                .AddSingleton<ILaunchOnStartupHandler, LaunchOnStartupHandler>()
                .AddSingleton<ILaunchOnStartUpSettingService, LaunchOnStartUpSettingService>()
                .AddSingleton<ILaunchOnStartupRegistryService, LaunchOnStartupRegistryService>();

            return services;
        }

        [Conditional("DEBUG")]
        [Conditional("QARELEASE")]
        [Conditional("QABETA")]
        private static void WriteToFile(Serilog.Configuration.LoggerSinkConfiguration configuration)
        {
            // The path is relative to the AppLogger disk area, under a Logs folder.
            var logPath = new DiskLocation(DiskArea.AppLogger, "Logs", "BrabeZa.CLI.log");

            configuration
                .File(
                    logPath.ToString(),
                    fileSizeLimitBytes: 1024 * 1024 * 1024,
                    outputTemplate:
                        "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    rollingInterval: RollingInterval.Day,
                    retainedFileCountLimit: 7);
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // A thrown object that is not an Exception becomes null here, and LogError then
            // records only the fixed message.
            LogError(e.ExceptionObject as Exception);
        }

        private static void LogError(Exception ex)
        {
            var logged = false;

            try
            {
                // This throws and falls through to the console if the provider is still null or
                // already disposed. That applies to a failure before BuildServiceProvider or to an
                // unhandled exception after Main's finally.
                _serviceProvider.GetService<ILoggerFactory>().CreateLogger("Program").LogError(ex, "Fatal error");
                logged = true;
            }
            catch (Exception)
            {
            }

            // This is the console fallback, so the error is printed even when no logger could be
            // reached.
            if (logged is false)
            {
                Console.WriteLine("Fatal error" + Environment.NewLine + ex);
            }
        }
    }
}
