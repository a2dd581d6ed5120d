/*
 * Fills one AdvancedContainer with the Windows client's services, engine and App Service proxies,
 * view models and views during startup. SetupContainer runs a single static pass. It first makes
 * explicit registrations grouped by area, then scans the public types of the ShellViewModel
 * assembly to register every remaining "ViewModel" and non-window "View" class by naming
 * convention. Lambda handlers receive the container as c and call GetInstance only when they are
 * resolved, so a dependency is looked up at resolve time and not while this method runs. The
 * skipActiveNetworkingComponents flag leaves out the whole gRPC and JSON-RPC proxy group.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Common.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Sentry;
using BrabeZa.Common.Shared.Service;
using BrabeZa.Common.Shared.ServiceProcess;
using BrabeZa.Common.Shared.Persistence;
using BrabeZa.Common.Shared.System;
using BrabeZa.Common.Shared.Threading;
using BrabeZa.Common.Shared.ThreatManager;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.EngineProxy;
using BrabeZa.Client.EngineProxy.PreferencesProvider;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Client.Proteus.Adapter.Services.AppWindow;
using BrabeZa.Client.Proteus.Adapter.Services.Braze;
using BrabeZa.Client.Proteus.Adapter.Services.Features;
using BrabeZa.Client.Proteus.Adapter.Services.Parameters;
using BrabeZa.Client.Proteus.Adapter.Services.Updates;
using BrabeZa.Client.Proteus.Adapter.Transport;
using BrabeZa.Client.Proteus.Adapter.Transport.DataProxies;
using BrabeZa.Client.Installer.Environments;
using BrabeZa.Client.Installer.Installers;
using BrabeZa.Client.Installer.Migration;
using BrabeZa.Client.Utils;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Framework.Logging;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.LocationPicker;
using BrabeZa.Client.Windows.LocationPicker.Shared;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Managers.ErrorReporting;
using BrabeZa.Client.Windows.Managers.Logging;
using BrabeZa.Client.Windows.Managers.PasswordManager;
using BrabeZa.Client.Windows.Managers.PreferencesHandlers;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Windows.Managers.Commands;
using BrabeZa.Client.Windows.Managers.Urls;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
using BrabeZa.Client.Windows.Options;
using BrabeZa.Client.Windows.Options.Shortcut.Operations;
using BrabeZa.Client.Windows.Platform;
using BrabeZa.Client.Windows.Platform.Browsers;
using BrabeZa.Client.Windows.X3;
using BrabeZa.Client.Windows.X3.Activation.SignInLink;
using BrabeZa.Client.Windows.X3.Bumps;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Client.Windows.X3.VPN.DedicatedIp;
using BrabeZa.Client.Windows.X3.VPN.Shortcuts;
using BrabeZa.Utils.Persistance;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Http;
using BrabeZa.Utils.Services.Localization;
using BrabeZa.Utils.Services.Platform;
using BrabeZa.Utils.Services.Processes;
using BrabeZa.Utils.Services.Random;
using BrabeZa.Utils.Services.Reporting;
using BrabeZa.Utils.Services.Wmi;
using BrabeZa.Client.Installer;
using IAppUrlsProvider = BrabeZa.Client.Windows.Managers.Urls.IAppUrlsProvider;
using AppUrlsProvider = BrabeZa.Client.Windows.Managers.Urls.AppUrlsProvider;
using UserWebBrowserViaShellExec = BrabeZa.Client.Windows.Platform.Browsers.UserWebBrowserViaShellExec;
using IPlatformServices = BrabeZa.Client.Windows.Platform.IPlatformServices;
using PlatformServices = BrabeZa.Client.Windows.Platform.PlatformServices;
using IReportingService = BrabeZa.Utils.Services.Reporting.IReportingService;

namespace BrabeZa.Client.Windows
{
  /// <summary>
  /// Holds no state apart from the logger, and is used only through its static SetupContainer
  /// method.
  /// </summary>
  public class ContainerInitializer
  {
    /// <summary>
    /// The global:: prefix is required because inside namespace BrabeZa.Client.Windows the bare
    /// name Common would bind to BrabeZa.Common before the Common.Logging library.
    /// </summary>
    private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<ContainerInitializer>();

    /// <summary>
    /// With skipActiveNetworkingComponents set to true, nothing in the block guarded at the
    /// networking check is registered, including ILoggerFactory, the proxies, IAppServiceEventSink
    /// and the JSON-RPC engine interfaces. Everything else is registered the same way in both
    /// cases.
    /// </summary>
    public static void SetupContainer(AdvancedContainer container, bool skipActiveNetworkingComponents = false)
    {
      // Paired with the closing log call at the end of the method; if any registration throws in
      // between, the "End" line never appears in the log.
      Log.Info("Begin SetupContainer...");

      // Base services
      container.SyncSingleton<ISyncContext, UISyncContext>();
      container.SyncSingleton<ITimeService, TimeService>();
      container.SyncSingleton<XvWindowManager>();
      // Caliburn's IWindowManager is routed through the XvWindowManager registration, so consumers
      // of either type are served by that one registration rather than by a second window manager.
      container.SyncSingletonHandler<IWindowManager>(c => c.GetInstance<XvWindowManager>());
      container.SyncSingleton<IEventAggregator, EventAggregator>();

      // Application context
      container.SyncSingleton<IAppContext, AppContext>();

      // engine-related services

      // engine api wrappers
      container.SyncSingleton<ILocationsService, LocationsService>();
      container.SyncSingleton<IDedicatedIpService, DedicatedIpService>();
      container.SyncSingleton<IPreferencesService, PreferencesService>();
      container.SyncSingleton<ICustomPreferencesService, CustomPreferencesService>();
      container.SyncSingleton<IInAppMessagesService, InAppMessagesService>();
      container.SyncSingleton<IParameterService, ParameterService>();
      container.SyncSingleton<ISubscriptionService, SubscriptionService>();


      // engine wrapper
      container.SyncSingleton<IVpnService, VpnService>();
      container.SyncSingleton<ISupportService, SupportService>();
      container.SyncSingleton<IApplicationCoreService, BelvinexEngineService>();

      // other services
      container.SyncSingleton<ILicensingService, LicensingService>();
      container.SyncSingleton<IStatusService, StatusService>();
      // The namespace prefix is needed because a different IUpdateService, the updater's, is
      // registered later under Managers.Updater; the two are separate services.
      container.SyncSingleton<EngineProxy.Services.Update.IUpdateService, EngineProxy.Services.Update.UpdateService>();
      container.SyncSingleton<IXvStateMachine, XvStateMachine>();

      // uis
      container.SyncSingleton<ShellViewModel, ShellViewModel>();
      // Both shell interfaces are plain handlers that defer to the ShellViewModel registration, so
      // IShell, IShellViewModel and ShellViewModel resolve to what the container gives for
      // ShellViewModel.
      container.Handler<IShell>(c => c.GetInstance<ShellViewModel>());
      container.Handler<IShellViewModel>(c => c.GetInstance<ShellViewModel>());

      // persistance
      container.SyncSingleton<ILogger<DiskIOService>, NullLogger<DiskIOService>>();
      container.SyncSingleton<IDiskIOService, DiskIOService>();      
      // The "PreferencesSideStorage" key lets this registry-backed ITypedStorage exist alongside
      // other ITypedStorage registrations; consumers must ask for it by that key.
      container.SyncSingleton<ITypedStorage, RegistryStorage>("PreferencesSideStorage");

      // App Service port configration
      var configLocation = new DiskLocation(DiskArea.ProgramData, "Ports", "BrabeZa.AppService.port.json");
      // The file lives under ProgramData\Ports as BrabeZa.AppService.port.json. The location is
      // captured once and reused by the handler.
      container.SyncSingletonHandler<ITypedStorage<AppServicePortConfiguration>>(c => new global::BrabeZa.Utils.Persistance.JsonFileStorage<AppServicePortConfiguration>(c.GetInstance<IDiskIOService>(), configLocation));

      # region Windows Grpc

      // Registered outside the networking guard because the FeatureProvider handler further down
      // and the event sink factory both resolve IAppServiceClientFactory.
      container.SyncSingleton<IAppServiceClientFactory, NetFrameworkAppServiceClientFactory>();

      # endregion

      // Everything inside this block talks to the App Service or engine over the network; callers
      // pass true to build a container without those components.
      if (!skipActiveNetworkingComponents)
      {
        // netcore's GRPC client
        container.SyncSingleton<ILoggerFactory, NetCoreLoggerFactory>();

        // Converter
        container.SyncSingleton<IConverter, Converter>();

        // State proxy
        container.SyncSingleton<IStateProxy, StateProxy>();

        // Location proxy
        container.SyncSingleton<ILocationProxy, LocationProxy>();

        //Subscription proxy
        container.SyncSingleton<ISubscriptionProxy, SubscriptionProxy>();

        // LatestApp proxy 
        container.SyncSingleton<ILatestAppProxy, LatestAppProxy>();

        // IPreferencesProxy proxy 
        container.SyncSingleton<IPreferencesProxy, PreferencesProxy>();
        
        // Like the proxies above it, this dialog action proxy is only available when networking
        // components are enabled.
        container.SyncSingleton<IDialogActionProxy, DialogActionProxy>();

        container.SyncSingleton<IInternetReachabilityProxy, InternetReachabilityProxy>();

        // The local eventSink is captured by the handler below and acts as its cache.
        IAppServiceEventSink eventSink = null;
        // On the first resolve the sink is built from the App Service client factory and the net
        // core logger factory, then stored in eventSink; every later resolve returns that stored
        // object without calling the factory again.
        container.SyncSingletonHandler<IAppServiceEventSink>(c => eventSink ?? (eventSink = (new AppServiceEventSinkFactory()).Create(c.GetInstance<IAppServiceClientFactory>(), c.GetInstance<ILoggerFactory>())));

        // The engine's JSON-RPC service and event listener interfaces are bound to proxies here,
        // so with networking skipped neither interface is registered by this method.
        container.SyncSingleton<IJsonRpcEngineService, EngineServiceProxy>();
        container.SyncSingleton<IJsonRpcEventsListener, EventListenerProxy>();
      }

      // From here to the end, registrations apply whether or not networking components were
      // skipped.
      container.SyncSingleton<IAppUrlsProvider, AppUrlsProvider>();
      container.SyncSingleton<IUserWebBrowser, UserWebBrowserViaShellExec>();

      
      // This is the client's own IPlatformServices, imported through the alias at the top; the
      // BrabeZa.Utils interface with the same name is registered separately just below.
      container.SyncSingleton<IPlatformServices, PlatformServices>();
      // The installers, the shortcut creator, the browser and some screens take BrabeZa.Utils' platform
      // services; the client's own (above) reboots through the diagnostics service.
      container.SyncSingleton<global::BrabeZa.Utils.Services.Platform.IPlatformServices, global::BrabeZa.Utils.Services.Platform.PlatformServices>();
      // Registered next to the platform services because the client's IPlatformServices reboots
      // through this diagnostics service.
      container.SyncSingleton<IDiagnosticsService, DiagnosticsService>();
      container.SyncSingleton<ICommandManager, CommandsManager>();
      container.SyncSingleton<ITaskbarManager, TaskbarManager>();
      container.SyncSingleton<TaskbarMenusProvider>();
      container.SyncSingleton<IJumplistMenuProvider, JumplistMenuProvider>();
      container.SyncSingleton<IDialogService, DialogService>();
      container.SyncSingleton<ILogsUserService, LogsUserService>();
      container.SyncSingleton<IAutorunService, AutorunService>();
      container.SyncSingleton<AutorunHandler>();
      // The two read-only registry storages share one interface and are told apart only by their
      // "MachineStorage" and "ClassesStorage" keys.
      container.SyncSingleton<IReadOnlyTypedStorage, MachineRegistryStorage>("MachineStorage");
      container.SyncSingleton<IReadOnlyTypedStorage, ClassesRegistryStorage>("ClassesStorage");
      container.SyncSingleton<IScanAppsForSplitTunneling, ScanAppsForSplitTunneling>();

      container.SyncSingleton<ILocalizationService, LocalizationService>();
      container.SyncSingleton<ILocalizationResourcesService, LocalizationResourcesService>();
      // One LanguageService registration backs both ILanguageService and ILocationLanguageService
      // through the two handlers that follow.
      container.SyncSingleton<LanguageService, LanguageService>();
      container.Handler<ILanguageService>(c => c.GetInstance<LanguageService>());
      container.Handler<ILocationLanguageService>(c => c.GetInstance<LanguageService>());

      container.SyncSingleton<ISettingsService, SettingsService>();

      // The driver, WinTun, PKF, TAP, DCO and split-tunnel installers that follow are registered
      // together with this in-app installer environment and the service controller factory.
      container.SyncSingleton<IInstallerEnvironment, InAppInstallerEnvironment>();
      container.SyncSingleton<IDriverInstaller, DriverInstaller>();
      container.SyncSingleton<IWinTunInstaller, WinTunInstaller>();
      container.SyncSingleton<IPKFInstaller, PKFInstaller>();
      container.SyncSingleton<ITAPInstaller, TAPInstaller>();
      container.SyncSingleton<IDcoInstaller, DcoInstaller>();
      container.SyncSingleton<IServiceControllerFactory, ServiceControllerFactory>();
      container.SyncSingleton<ISplitTunnelInstaller, SplitTunnelInstaller>();
      container.SyncSingleton<IAppUIService, AppUIService>();
      container.SyncSingleton<IAppWindowManager, AppWindowManager>();
      container.SyncSingleton<IWifiService, WifiService>();
      container.SyncSingleton<IOptionsOperations, OptionsOperations>();
      container.SyncSingleton<IThemeManager, ThemeManager>();
      container.SyncSingleton<IUpgradeManager, UpgradeManager>();
      container.SyncSingleton<IActivationService, ActivationService>();
      container.SyncSingleton<ISystemService, SystemService>();
      container.SyncSingleton<IAppUrlBuilder, AppUrlBuilder>();
      container.SyncSingleton<IShortcutConsts, ShortcutConsts>();
      container.SyncSingleton<IImageFileChecker, ImageFileChecker>();
      container.SyncSingleton<IFavIconDownloader, FavIconDownloader>();
      container.SyncSingleton<IShortcutCreator, ShortcutCreator>();
      container.SyncSingleton<IShortcutInitializer, ShortcutInitializer>();
      container.SyncSingleton<IAppInfoService, AppInfoService>();
      // InstallerSettings is built by hand with the constructor argument false rather than being
      // left to the container to construct.
      container.SyncSingletonHandler<IInstallerSettings>(x => new InstallerSettings(false));
      container.SyncSingleton<ISentryClientFactory, SentryClientFactory>();
      container.SyncSingleton<ISentrySettingsService, UISentrySettingsService>();
      // IOptions<SentrySettings> is served by SentrySettingsOptions instead of an options
      // pipeline.
      container.SyncSingleton<IOptions<SentrySettings>, SentrySettingsOptions>();

      // Sentry statistics for the UI are persisted to Sentry\UI\Stats.json in the Roaming area
      // through the shared disk IO service.
      container.SyncSingletonHandler<SentryStatsStorage>(c => new SentryStatsStorage(c.GetInstance<IDiskIOService>(),
          new DiskFile(DiskArea.Roaming, @"Sentry\UI", "Stats.json")));

      // The monitor view here and the storage view on the next line both delegate to the single
      // SentryStatsStorage registration, so reads and writes of SentryStats go through the same
      // store.
      container.SyncSingletonHandler<IOptionsMonitor<SentryStats>>(c => c.GetInstance<SentryStatsStorage>());
      container.SyncSingletonHandler<IStorage<SentryStats>>(c => c.GetInstance<SentryStatsStorage>());

      // Record locally and throttle Sentry events to the Sentry service to protect our account from any
      // applications that call us too frequently
      container.SyncSingleton<ILogger<SentryThrottler>, NullLogger<SentryThrottler>>();
      // SentryThrottler gets the NullLogger registered just above, so its own log output is
      // discarded.
      container.SyncSingleton<ISentryThrottler, SentryThrottler>();

      // IReportingService here is the alias for BrabeZa.Utils.Services.Reporting, which is
      // implemented by Sentry reporting.
      container.SyncSingleton<IReportingService, SentryReportingService>();
      container.SyncSingleton<IUriValidator, UriValidator>();

      container.SyncSingleton<IRegistryService, RegistryService>();
      container.SyncSingleton<IEnvironmentService, EnvironmentService>();
      container.SyncSingleton<IProcessService, ProcessService>();
      container.SyncSingleton<ILogCollectorService, LogCollectorService>();
      container.SyncSingleton<IResourceService, ResourceService>();
      container.SyncSingleton<IHttpService, HttpService>();
      container.SyncSingleton<IHtmlDownloadService, HtmlDownloadService>();
      container.SyncSingleton<IInstallerService, InstallerService>();
      container.SyncSingleton<IWmiService, WmiService>();
      // This is the updater's IUpdateService, distinct from the engine proxy one registered
      // earlier; both registrations coexist because their interfaces differ.
      container.SyncSingleton<Managers.Updater.IUpdateService, Managers.Updater.UpdateService>();

      container.SyncSingleton<IApplicationService, ApplicationService>();
      container.SyncSingleton<ILoggingService, LoggingService>();
      container.SyncSingleton<IConfigurationService, ConfigurationService>();

      container.SyncSingleton<ILocationViewModelMapper, LocationViewModelMapper>();
      container.SyncSingleton<IBuildConfigurationHelper, BuildConfigurationHelper>();
      // The random number source is the CryptoRng implementation; IRandomizer is registered
      // separately on the next line.
      container.SyncSingleton<IRng, CryptoRng>();
      container.SyncSingleton<IRandomizer, Randomizer>();

      container.SyncSingleton<IAppSessionEndHandler, AppSessionEndHandler>();

      container.SyncSingleton<ISignInLinkPoller, SignInLinkPoller>();

      // PWM
      container.SyncSingleton<IPwmSharedNotificationManager, PwmSharedNotificationManager>();
      container.SyncSingleton<IPwmNotificationOpener, PwmNotificationOpener>();
      container.SyncSingleton<IPwmPromoManager, PwmPromoManager>();
      container.SyncSingleton<IPwmBumpManager, PwmBumpManager>();
      container.SyncSingleton<IPwmToastManager, PwmToastManager>();

      // Bumps
      container.SyncSingleton<IAdvancedProtectionBumpViewModel, AdvancedProtectionBumpViewModel>();

      // Features
      // container.SyncSingleton<IFeatureFlagStore, FeatureFlagStore>(); (the store is the App Service's; nothing in the client resolves it)
      // Built by hand with only the App Service client factory. The feature interfaces below all
      // resolve to this one instance.
      container.SyncSingletonHandler<FeatureProvider>(c => new FeatureProvider(c.GetInstance<IAppServiceClientFactory>()));
      // IFeatureProvider and IClientFeatureProvider both defer to the FeatureProvider registration
      // above, so all three names share one provider.
      container.SyncSingletonHandler<IFeatureProvider>(c => c.GetInstance<FeatureProvider>());
      // If the engine ever needs to call into FeatureProvider, provide it with Windows "FeatureProvider"
      container.SyncSingletonHandler<IClientFeatureProvider>(c => c.GetInstance<FeatureProvider>());
      container.SyncSingleton<IFeatureProxy, FeatureProxy>();

      // AutoUpdate
      container.SyncSingleton<IAutoUpdateService, AutoUpdateService>();
      
      // AppWindow
      container.SyncSingleton<IAppWindowService, AppWindowService>();
      container.SyncSingleton<IWindowIdleDetector, WindowIdleDetector>();

      // BrazeService Proxy
      container.SyncSingleton<IBrazeServiceProxy, BrazeServiceProxy>();
      container.SyncSingleton<IBrazeNotificationService, BrazeNotificationService>();

      // Jwt Token Parser
      container.SyncSingleton<IJwtTokenParser, JwtTokenParser>();

      // The full namespace selects the shared threading TaskFactory as the ITaskFactory
      // implementation.
      container.SyncSingleton<ITaskFactory, BrabeZa.Common.Shared.Threading.TaskFactory>();

      // DipState proxy 
      container.SyncSingleton<IDipStateProxy, DipStateProxy>();

      // Migration storage
      container.SyncSingletonHandler<IMigrationStorage>(c =>
              new MigrationStorage(new global::BrabeZa.Utils.Persistance.JsonFileStorage<MigrationData>(c.GetInstance<IDiskIOService>(), new DiskLocation(DiskArea.Local, "migration.json"))));

      // ThreatManager
      container.SyncSingleton<IThreatManagerService, ThreatManagerService>();

      // GetExportedTypes returns only public types, so internal view models and views in this
      // assembly are not picked up by the conventions below.
      var types = typeof(ShellViewModel).Assembly.GetExportedTypes();

      // First register all the sinleton View Models and all the handlers of the interfaces they are implementing
      foreach (var clazz in types.Where(t =>
        !t.IsAbstract &&
        !t.IsInterface &&
        t != typeof(ShellViewModel) &&
        t.Name.EndsWith("ViewModel")))
      {
        // Each match is registered as a singleton under its own concrete type with no key.
        // ShellViewModel is excluded from the scan because it was registered explicitly near the
        // top.
        container.RegisterSingleton(clazz, null, clazz);
        // The interface must sit in the same namespace and have the class name prefixed with "I".
        // For example, a class X.FooViewModel matches only X.IFooViewModel, and an interface of
        // that name in another namespace is ignored.
        var iface = types.FirstOrDefault(t => t.IsInterface && t.Namespace == clazz.Namespace && t.Name == "I" + clazz.Name);
        // A same-named interface that the class does not actually implement is skipped, so the
        // handler never hands out an object of the wrong type.
        if (iface != null && iface.IsAssignableFrom(clazz))
        {
          // The handler resolves the concrete class registration, so the interface and the class
          // share that singleton. Each loop iteration has its own clazz variable, so every handler
          // captures its own type.
          container.RegisterHandler(iface, null, c => c.GetInstance(clazz, null));
        }
      }

      // Register all the Views that are not windows.
      foreach (var view in types.Where(t =>
        !t.IsAbstract &&
        !t.IsInterface &&
        !typeof(Window).IsAssignableFrom(t) &&
        t.Name.EndsWith("View")))
      {
        // The attribute is looked up with inherit set to false, so only a TransientDependency
        // attribute declared on the view class itself makes the view per-request.
        if (view.GetAttributes<TransientDependencyAttribute>(false).Any())
        {
          // A per-request view is constructed anew on each resolve, for example when the same view
          // is shown twice.
          container.RegisterPerRequest(view, null, view);
        }
        else
        {
          // Any other view that is not a Window is shared as a single instance across every
          // resolve.
          container.RegisterSingleton(view, null, view);
        }
      }

      // Written only when every registration above has completed without throwing.
      Log.Info("End SetupContainer...");
    }
  }
}
