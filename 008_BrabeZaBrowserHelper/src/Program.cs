/*
 * Builds and runs a generic host that talks to a browser over the process's standard input and
 * output streams. Main opens the console streams, hooks unhandled exceptions, builds the host,
 * calls Init on the resolved ISentryManager and then runs the host until it stops. CreateHost
 * layers JSON configuration files, adds Serilog outside release builds, and registers the browser
 * connection, gRPC plumbing, Sentry services and a command handler for each command type.
 * CreateHost must run before RunAsync, which dereferences the stored host, while StopAsync accepts
 * a missing host.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Handlers;
using BrabeZa.BrowserHelper.Handlers.Connection;
using BrabeZa.BrowserHelper.Handlers.Handshake;
using BrabeZa.BrowserHelper.Handlers.IAM;
using BrabeZa.BrowserHelper.Handlers.Location;
using BrabeZa.BrowserHelper.Handlers.Mfa;
using BrabeZa.BrowserHelper.Handlers.Network;
using BrabeZa.BrowserHelper.Handlers.Others;
using BrabeZa.BrowserHelper.Handlers.Prefs;
using BrabeZa.BrowserHelper.Handlers.PWM;
using BrabeZa.BrowserHelper.Handlers.Status;
using BrabeZa.BrowserHelper.Services.Adapter;
using BrabeZa.BrowserHelper.Services.Adapter.LatestApp;
using BrabeZa.BrowserHelper.Services.Adapter.Locations;
using BrabeZa.BrowserHelper.Services.Adapter.Network;
using BrabeZa.BrowserHelper.Services.Adapter.Prefs;
using BrabeZa.BrowserHelper.Services.Adapter.State;
using BrabeZa.BrowserHelper.Services.Adapter.Subscriptions;
using BrabeZa.BrowserHelper.Services.Browser;
using BrabeZa.Common.Diagnostics;
using BrabeZa.Common.Management;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Sentry;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.Diagnostics;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using BrabeZa.Common.Shared.Sentry;
using BrabeZa.Common.Shared.Service;
using BrabeZa.Common.Shared.System;
using BrabeZa.Common.Shared.Threading;
using BrabeZa.Common.Threading;
using BrabeZa.Services.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Events;
using Sentry.Extensibility;
using Sentry.Extensions.Logging;
using System;
using System.IO;
using System.Threading.Tasks;

namespace BrabeZa.BrowserHelper
{
  public class Program
  {
    private readonly string[] _args;
    /// <summary>
    /// Both streams are kept so ConfigureServices can pass them to the BrowserConnection
    /// registration.
    /// </summary>
    private readonly Stream _inStream;
    private readonly Stream _outStream;
    /// <summary>
    /// Created directly rather than resolved, because it is read while the host and its container
    /// are still being built.
    /// </summary>
    private readonly BuildConfigurationHelper _buildHelper = new BuildConfigurationHelper();
    /// <summary>
    /// Stays null until CreateHost returns. RunAsync assumes it is set, while StopAsync and
    /// OnUnhandledException check for null.
    /// </summary>
    private IHost? _host = null;

    /// <summary>
    /// The user's settings (EnableLogging...), an optional configuration source.
    /// </summary>
    private readonly DiskFile _userSettingsFile = new DiskFile(DiskArea.Support, "BrowserHelper", "settings.json");

    /// <summary>
    /// Both an optional configuration source and the JSON storage backing SentryStats, so values
    /// written through that storage are read back through configuration without overwriting the
    /// user's settings.
    /// </summary>
    private readonly DiskFile _sentryStatsFile = new DiskFile(DiskArea.Support, "BrowserHelper", "Stats.json");

    public Program(string[] args, Stream inStream, Stream outStream)
    {
      _args = args;
      _inStream = inStream;
      _outStream = outStream;
    }

    /// <summary>
    /// The using declarations dispose the console streams only after the awaited run has finished.
    /// </summary>
    public static async Task Main(string[] args)
    {
      using Stream? inStream = Console.OpenStandardInput();
      using Stream? outStream = Console.OpenStandardOutput();

      var program = new Program(args, inStream, outStream);
      // Subscribed before the host exists. A crash during CreateHost still reaches the handler,
      // but nothing is logged because _host is still null.
      AppDomain.CurrentDomain.UnhandledException += program.OnUnhandledException;

      var host = program.CreateHost(args);
      // GetService returns null when no ISentryManager is registered, and the null-conditional
      // call then gives a null using resource, so the host still runs.
      var sentryManager = host.Services.GetService<ISentryManager>();
      // Whatever Init returns is disposed when RunAsync completes or throws.
      using (sentryManager?.Init())
      {
        await program.RunAsync();
      }
    }

    /// <summary>
    /// args feeds only the internal-build command-line source, while the constructor's _args go to
    /// CmdLineArgs. additionalConfiguration is layered last, so it overrides every file source.
    /// </summary>
    public IHost CreateHost(string[] args, IConfiguration? additionalConfiguration = null)
    {
      var host = new HostBuilder()
          .UseConsoleLifetime()
          .UseContentRoot(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly()
              .Location)!)

          .ConfigureHostConfiguration(configHost =>
          {
            // DOTNET_ environment variables and command-line switches are read only in internal
            // builds.
            if (_buildHelper.BuildConfig.IsInternal())
            {
              configHost.AddEnvironmentVariables(prefix: "DOTNET_");
              configHost.AddCommandLine(args);
            }

            // Added after the internal-only sources, so the JSON files override the same keys from
            // the environment or the command line.
            ConfigureHostConfiguration(configHost, additionalConfiguration);
          })

          .ConfigureLogging((hostContext, loggingBuilder) =>
          {
            ConfigureLogging(hostContext.Configuration, loggingBuilder);

            // InitializeSdk = false makes this provider only forward log entries and leaves SDK
            // initialization to other code.
            loggingBuilder.AddSentry(options => { options.InitializeSdk = false; });
          })
          .UseDefaultServiceProvider((context, options) =>
          {
            // Both validation flags are true only when the hosting environment is Development.
            options.ValidateOnBuild = options.ValidateScopes = context.HostingEnvironment.IsDevelopment();
          })
          .ConfigureServices((hostContext, services) => ConfigureServices(hostContext, services, _args,
              _inStream, _outStream))
          .Build();

      // Calling CreateHost again replaces the stored host, and RunAsync, StopAsync and the
      // exception handler then act on the newest one.
      _host = host;
      return host;
    }

    public async Task RunAsync()
    {
      // Throws NullReferenceException if CreateHost has not been called.
      await _host!.RunAsync();
    }

    public async Task StopAsync()
    {
      // The stop wait is bounded by WithTimeout(10000). With no host, this completes at once.
      await (_host?.StopAsync().WithTimeout(10000) ?? Task.CompletedTask);
    }

    /// <summary>
    /// Sources added later override earlier ones for the same key. The order is app settings, then
    /// AppService port, then parameters, then user settings, then Sentry stats, then additionalConfiguration.
    /// </summary>
    private void ConfigureHostConfiguration(IConfigurationBuilder configHost,
        IConfiguration? additionalConfiguration)
    {
      // Clients application specific settings
      configHost.AddJsonFile(@"BrabeZa.BrowserHelper.settings.json", optional: false, reloadOnChange: true);

      // The AppService port cannot be hardcoded as it changes upon every installation/update
      configHost.AddJsonFile(new DiskFile(DiskArea.Ports, "Ports", "BrabeZa.AppService.port.json").ToString(), optional: true, reloadOnChange: true);
      // Optional like the port file, so a missing Parameters.json is skipped, and reloadOnChange
      // picks up later edits.
      configHost.AddJsonFile(new DiskFile(DiskArea.Ports, "Parameters", "Parameters.json").ToString(), optional: true, reloadOnChange: true);

      //the additional configuration data and sets optional to true for browser helper user settings
      configHost.AddJsonFile(_userSettingsFile.ToString(), optional: true, reloadOnChange: true);
      // Comes after the user settings, so a key written to Stats.json wins over the same key in
      // settings.json.
      configHost.AddJsonFile(_sentryStatsFile.ToString(), optional: true, reloadOnChange: true);
      // Goes last, so its values override every JSON file above.
      if (additionalConfiguration != null)
        configHost.AddConfiguration(additionalConfiguration);
    }

    /// <summary>
    /// Release builds return before any Serilog setup, which leaves the Sentry provider added in
    /// CreateHost as the only configured provider.
    /// </summary>
    private void ConfigureLogging(IConfiguration configuration, ILoggingBuilder loggingBuilder)
    {
      // Any failure while reading the Serilog configuration or creating the logger is swallowed.
      // Host startup then continues without Serilog.
      try
      {
        if (_buildHelper.IsRelease) return;
        var cfg = new LoggerConfiguration()
            .ReadFrom.Configuration(configuration)
            .Enrich.FromLogContext();
        // With optional logging, each event is checked against EnableLogging at the moment it is
        // logged. A change to that key in a reloadable source therefore switches logging on or off
        // without a restart.
        if (_buildHelper.BuildConfig.HasOptionalLogging())
          cfg.Filter.ByIncludingOnly(_ => configuration.GetValue<bool>("EnableLogging"));
        // This also replaces the global Serilog logger. Passing false to AddSerilog keeps the
        // provider from disposing that logger.
        Log.Logger = cfg.CreateLogger();
        loggingBuilder.AddSerilog(Log.Logger, false);
      }
      catch (Exception)
      {
      }
    }

    private void ConfigureServices(HostBuilderContext context, IServiceCollection services, string[] args, Stream inStream, Stream outStream)
    {
      // Binds SentrySettings from the whole configuration root, then forces CacheFolder to the
      // BrowserHelper support folder. A non-positive ThrottlingLimit falls back to 50: a missing
      // value or 0 becomes 50, while 20 stays 20.
      services.AddOptions<SentrySettings>()
          .Bind(context.Configuration)
          .Configure(s =>
          {
            s.CacheFolder = new DiskFolder(DiskArea.Support, "BrowserHelper");
            s.ThrottlingLimit = s.ThrottlingLimit > 0 ? s.ThrottlingLimit : 50;
          });

      // BrowserHelper runs as the hosted service. Each AddSingleton registration keeps its own
      // instance, so ConnectionHandler, UiCommandsHandler, ApiAccessTokenHandler and
      // MfaCodeHandler get a separate instance per command type they are registered for.
      // UserRegistryStorage is transient and is created anew on each resolve. SentryStats options
      // read Stats.json through configuration, and its storage writes to that same file.
      // BrowserConnection is built from the streams captured by the ConfigureServices call.
      services
          .AddSingleton(new CmdLineArgs(args))
          .AddLogging()
          .AddOptions()

          .AddHostedService<BrowserHelper>()

          .AddSingleton<IWindowsSystemService, WindowsSystemService>()
          .AddSingleton<IBuildConfigurationHelper, BuildConfigurationHelper>()
          .AddSingleton<IAppVersionHelper, AppVersionHelper>()

          //for sentry
          .AddSingleton<ISyncContext, SyncContext>()
          .AddSingleton<IClientPathProvider, ClientPathProvider>()
          .AddSingleton<IDiskIOService, DiskIOService>()
          //for appservice client factory
          .AddSingleton<IAppServiceEventSink, AppServiceEventSink>()
          .AddSingleton<IManagedSubscriptionFactory, ManagedSubscriptionFactory>()
          .AddSingleton<IAppServiceClientFactory, AppServiceClientFactory>()
          .AddSingleton<IProcessService, ProcessService>()
          .AddSingleton<ITimeService, TimeService>()

          //user registry storage
          .AddTransient<IUserRegistryStorage, UserRegistryStorage>()
          .AddSingleton<IUserInformation, UserInformation>()
          .AddSingleton<ISentrySdkProxy, SentrySdkProxy>()
          .AddSingleton<ISentryManager, SentryManager>()
          .AddSingleton<ISentryThrottler, SentryThrottler>()
          .AddSingleton<ISentryCacheManager, SentryCacheManager>()
          .AddSingleton<IDiagnosticLogger, SentryInternalLogger>()
          .Configure<SentryStats>(context.Configuration)
          .AddSingleton<IStorage<SentryStats>>(c => new JsonFileStorage<SentryStats>(c.GetRequiredService<IDiskIOService>(), _sentryStatsFile))

          .AddSingleton<IBrowserConnection>(c => new BrowserConnection(inStream, outStream))
          .AddSingleton<IBrowserClient, BrowserClient>()

          // helper functions
          .AddSingleton<ICommandListener, CommandListener>()
          .AddSingleton<IEventListener, EventListener>()
          .AddSingleton<IGrpcChannelFactory, GrpcChannelFactory>()
          .AddSingleton<IGrpcCredentialProvider, GrpcCredentialProvider>()

          // Commands and handlers
          .AddSingleton<IHandshakeHandler, HandshakeHandler>()
          .AddSingleton<IStatusProxy, StatusProxy>()
          .AddSingleton<ISubscriptionProxy, SubscriptionProxy>()
          .AddSingleton<IPreferencesProxy, PreferencesProxy>()
          .AddSingleton<IConverter, Converter>()
          .AddSingleton<ILocationProxy, LocationProxy>()
          .AddSingleton<ILatestAppProxy, LatestAppProxy>()
          .AddSingleton<INetworkStateChangedProxy, NetworkStateChangedProxy>()

          .AddSingleton<ICommandHandler<GetStatusCommand>, StatusHandler>()
          .AddSingleton<ICommandHandler<ResetStateCommand>, ResetStateHandler>()
          .AddSingleton<ICommandHandler<GetPreferencesCommand>, PreferencesHandler>()
          .AddSingleton<ICommandHandler<GetLocationsCommand>, GetLocationsHandler>()
          .AddSingleton<ICommandHandler<SelectLocationCommand>, SelectLocationHandler>()

          .AddSingleton<ICommandHandler<ConnectCommand>, ConnectionHandler>()
          .AddSingleton<ICommandHandler<DisconnectCommand>, ConnectionHandler>()
          .AddSingleton<ICommandHandler<RetryConnectCommand>, ConnectionHandler>()

          .AddSingleton<ICommandHandler<GetMessagesCommand>, GetMessagesHandler>()

          .AddSingleton<ICommandHandler<LaunchAppCommand>, UiCommandsHandler>()
          .AddSingleton<ICommandHandler<OpenPreferencesCommand>, UiCommandsHandler>()

          .AddSingleton<ICommandHandler<GetApiAccessTokenCommand>, ApiAccessTokenHandler>()
          .AddSingleton<ICommandHandler<FetchApiAccessTokenCommand>, ApiAccessTokenHandler>()
          .AddSingleton<ICommandHandler<RequestMfaCodeCommand>, MfaCodeHandler>()
          .AddSingleton<ICommandHandler<ValidateMfaCodeCommand>, MfaCodeHandler>()
          .AddSingleton<ISelectedLocationChangedHandler, SelectedLocationChangedHandler>()
          .AddSingleton<INetworkStateChangedHandler, NetworkStateChangedHandler>()
          .AddSingleton<IServiceStateChangedHandler, ServiceStateChangedHandler>();

      //port from options
      services.AddSingleton<IStorage<AppServicePortConfiguration>, JsonFileStorage<AppServicePortConfiguration>>(c =>
          new JsonFileStorage<AppServicePortConfiguration>(c.GetRequiredService<IDiskIOService>(), new DiskFile(DiskArea.Ports, "Ports", "BrabeZa.AppService.port.json")));

      // Each service port file gets its own JsonFileStorage in the ports area. The AppService port
      // file above is also a configuration source in ConfigureHostConfiguration.
      services.AddSingleton<IStorage<VpnServicePortConfiguration>, JsonFileStorage<VpnServicePortConfiguration>>(c =>
          new JsonFileStorage<VpnServicePortConfiguration>(c.GetRequiredService<IDiskIOService>(), new DiskFile(DiskArea.Ports, "Ports", "BrabeZa.VpnService.port.json")));

      services.AddSingleton<IStorage<SystemServicePortConfiguration>, JsonFileStorage<SystemServicePortConfiguration>>(c =>
          new JsonFileStorage<SystemServicePortConfiguration>(c.GetRequiredService<IDiskIOService>(), new DiskFile(DiskArea.Ports, "Ports", "BrabeZa.SystemService.port.json")));

      services.AddSingleton<IServerPortHelper, ServerPortHelper>();
    }

    /// <summary>
    /// Resolves the logger only when a crash happens. If the host was never built, nothing is
    /// logged. Any exception inside the handler is swallowed so that it cannot throw again during
    /// the crash.
    /// </summary>
    private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      try
      {
        var logger = _host?.Services.GetRequiredService<ILoggerFactory>()?.CreateLogger(nameof(Program));
        if (logger != null)
        {
          // ExceptionObject need not be an Exception, so other objects are logged through their
          // string form.
          if (e.ExceptionObject is Exception ex)
            logger.LogError(ex, "Fatal error");
          else
            logger.LogError($"Fatal error: {e.ExceptionObject}");
        }
      }
      catch (Exception)
      {
        // ignored
      }
    }
  }
}
