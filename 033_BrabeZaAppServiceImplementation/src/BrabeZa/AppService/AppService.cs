/*
 * Hosts the application service as a Windows service: it builds the dependency-injection
 * container, forwards power and session notifications, and raises SystemWake after a resume.
 * ConfigureHost chains the gRPC server, updater, Braze and parameter extensions with two
 * ConfigureServices callbacks, and the host runs them in that order. ConfigureServices maps nearly
 * every interface to a singleton, and a few concrete types are forwarded so that several
 * interfaces share one instance. The service registers itself as ISystemEventSource, so components
 * resolved from the container can subscribe to SystemWake on the running service object.
 * AddBrazeOptions and the Braze user-id lambda read ServiceProvider when they run, not while the
 * host is being configured.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Grpc.Parameters;
using BrabeZa.AppService.Implementation;
using BrabeZa.AppService.Implementation.Encryption;
using BrabeZa.AppService.Platform;
using BrabeZa.AppService.Implementation.NorvalinTokenLibrary;
using BrabeZa.AppService.Implementation.KapeTokenLibrary;
using BrabeZa.AppService.Implementation.Logging;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.Services.Braze;
using BrabeZa.AppService.Implementation.Services.Dip;
using BrabeZa.AppService.Implementation.Services.Entitlements;
using BrabeZa.AppService.Implementation.Services.FeatureFlags;
using BrabeZa.AppService.Implementation.Services.Migration;
using BrabeZa.AppService.Implementation.Services.Migration.Engine;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.SharedLibrary.Soldavel;
using BrabeZa.AppService.Implementation.Updater;
using BrabeZa.AppService.Implementation.Vpn;
using BrabeZa.AppService.Implementation.Vpn.Account;
using BrabeZa.AppService.Implementation.Vpn.Attempt;
using BrabeZa.AppService.Implementation.Vpn.Connection;
using BrabeZa.AppService.Implementation.Vpn.RecentLocation;
using BrabeZa.AppService.Implementation.Vpn.Session;
using BrabeZa.Common;
using BrabeZa.Common.Grpc;
using BrabeZa.Common.Logging;
using BrabeZa.Common.Management;
using BrabeZa.Common.Networking;
using BrabeZa.Common.Oem;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Service;
using BrabeZa.Common.Shared;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.Entitlements;
using BrabeZa.Common.Shared.FeatureFlags;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using BrabeZa.Common.Shared.Service;
using BrabeZa.Common.Shared.ThreatManager;
using BrabeZa.Services.Common;
using BrabeZa.SystemService.Grpc;
using BrabeZa.VpnService.Grpc;
using BrabeZa.Common.Permissions;
using NORVALIN.Updater.Configuration;
using NORVALIN.Updater.Helper;
using KAPE.Updater.Interfaces;
using KAPE.Updater.UpdaterStrategies.WyUpdate;
using Norvalin.Braze;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Diagnostics;
using System.ServiceProcess;
using uniffi.dalnelor_instance_discovery;
using ServiceType = BrabeZa.Common.Shared.IO.ServiceType;
using ApiEndpointOptions = BrabeZa.AppService.Implementation.SharedLibrary.ApiEndpointOptions;

namespace BrabeZa.AppService
{
    public class AppService : CustomWindowsService, ISystemEventSource
    {
        /// <summary>
        /// Without the two CanHandle flags, ServiceBase does not deliver session or power
        /// notifications, so OnSessionChange and OnPowerEvent below would never run.
        /// </summary>
        public AppService()
        {
            ServiceName = "AppService";
            CanHandleSessionChangeEvent = true;
            CanHandlePowerEvent = true;
        }

        public override string ServiceDescription => "Application Service";

        public override ServiceType ServiceType => ServiceType.AppService;

        /// <summary>
        /// Raised on a thread-pool thread by OnPowerEvent after a resume; it stays null and is
        /// skipped when nothing has subscribed.
        /// </summary>
        public event Action? SystemWake;

        /// <summary>
        /// The Braze user-id lambda resolves IBrazeUserIdProvider from ServiceProvider each time it
        /// is called, so resolution happens later than this configuration step; that provider is
        /// registered as a singleton in ConfigureServices.
        /// </summary>
        protected override IHostBuilder ConfigureHost(IHostBuilder hostBuilder) =>
            hostBuilder
                .AddGrpcServer()
                .AddUpdater()
                .AddBraze(AddBrazeOptions, () => ServiceProvider.GetRequiredService<IBrazeUserIdProvider>().GetUserId())
                .ConfigureServices((hostContext, services) => ConfigureServices(hostContext.Configuration, services))
                .ConfigureServices((hostContext, services) =>
                {
                    // Because the target method is marked Conditional, this call is dropped unless
                    // QABETA, QARELEASE or DEBUG is defined, and the lambda then adds nothing.
                    AddConfigurableOptions(hostContext.Configuration, services);
                })
                .AddParameter();

        /// <summary>
        /// When none of these symbols is defined, TokenLibrarySettings gets no binding from the
        /// "TokenLibrary" section, so consumers see its default values.
        /// </summary>
        [Conditional("QABETA")]
        [Conditional("QARELEASE")]
        [Conditional("DEBUG")]
        private void AddConfigurableOptions(IConfiguration configuration, IServiceCollection services)
        {
            services.AddOptions<TokenLibrarySettings>()
                .Bind(configuration.GetSection("TokenLibrary"));
        }

        /// <summary>
        /// Registers almost every service as a singleton; IUserRegistryStorage,
        /// IThreatManagerService and IPkfSplitTunnelNetworkLockConfigManager are transient, so each
        /// resolution creates a new instance.
        /// </summary>
        private void ConfigureServices(IConfiguration configuration, IServiceCollection services)
        {
            // Prefers the "SharedLibrary" section and falls back to "Robohydra" only when that
            // section is absent; for example, a configuration holding only Robohydra keys binds
            // the endpoint options from Robohydra.
            var apiEndpointsConfigSection =
                configuration.GetSection(configuration.GetSection("SharedLibrary").Exists() ? "SharedLibrary" : "Robohydra");

            // BindNonPublicProperties lets the binder set ApiEndpointOptions properties whose
            // setters are not public, which the binder skips by default.
            services.Configure<ApiEndpointOptions>(x => apiEndpointsConfigSection.Bind(x, c => c.BindNonPublicProperties = true));

            // Have AppService be the ultimate master control for the AutoUpdater service.
            services.AddOptions<UpdaterConfiguration>()
                .Configure<IParameterService>((updaterConfig, parameterService) => { updaterConfig.AutoUpdatesEnabled = parameterService.GetParameter(ParameterName.ClientAutoUpdateEnabled).ClientAutoUpdateEnabled; });

            services.AddLogging();

            services.AddSingleton<IBrazeService, BrazeService>();
            // This is the provider the user-id lambda in ConfigureHost resolves.
            services.AddSingleton<IBrazeUserIdProvider, BrazeUserIdProvider>();

            services.AddSingleton<ILdMobileKeyProvider, LdMobileKeyProvider>();
            services.AddSingleton<ILdClientFactory, LdClientFactory>();

            services.AddSingleton<IFeatureFlagStore, FeatureFlagStore>();
            services.AddSingleton<IFeatureFlagService, FeatureFlagService>();
            services.AddSingleton<IFeatureFlagProvider, FeatureFlagProvider>();
            services.AddSingleton<IEntitlementsProvider, EntitlementsProvider>();

            services.AddSingleton<IFeatureConverter, FeatureConverter>();
            // FeatureProvider is registered by its concrete type, and the two interfaces below
            // forward to it, so IFeatureProvider and IFeatureProviderOverride resolve to the same
            // object and overrides affect what readers see.
            services.AddSingleton<FeatureProvider>();
            services.AddSingleton<IFeatureProvider>(provider => provider.GetRequiredService<FeatureProvider>());
            services.AddSingleton<IFeatureProviderOverride>(provider => provider.GetRequiredService<FeatureProvider>());

            // Registers this already-created service instance, so subscribers to SystemWake attach
            // to the object that receives the power events.
            services.AddSingleton<ISystemEventSource>(this);

            services.AddOptions<TestSettings>()
                .Bind(configuration.GetSection("Test"));

            services.AddSingleton<IUserInformation, UserInformation>();
            services.AddSingleton<IXDeviceIdProvider, XDeviceIdProvider>();

            services.AddSingleton<IVpnServiceClientFactory, VpnServiceClientFactory>();
            services.AddSingleton<ISystemServiceClientFactory, SystemServiceClientFactory>();
            services.AddSingleton<ISystemServiceConnectionStateProxy, SystemServiceConnectionStateProxy>();
            // The factory's GetClient runs once, on first resolution, and the registered service
            // type is whatever GetClient returns; that result is then cached as a singleton.
            services.AddSingleton(c => c.GetRequiredService<ISystemServiceClientFactory>().GetClient());

            services.AddSingleton<Implementation.AppService>();
            // Forwards IAppService to the concrete singleton above, so both types share one
            // instance.
            services.AddSingleton<IAppService>(c => c.GetRequiredService<Implementation.AppService>());

            services.AddSingleton<IGrpcServerFactory, AppGrpcServerFactory>();

            services.AddSingleton<IGrpcChannelFactory, GrpcChannelFactory>();
            services.AddSingleton<IGrpcCredentialProvider, GrpcCredentialProvider>();

            services.AddSingleton<IWindowsClientAdapter, WindowsClientAdapter>();
            services.AddSingleton<ISoldavelManager, SoldavelManager>();

            services.AddSingleton<IXcClientManager, XcClientManager>();

            services.AddSingleton<IVpnServiceEventSink, VpnServiceEventSink>();

            services.AddSingleton<IXcClientFactory, XcClientFactory>();

            services.AddSingleton<IDataFileKeyStore, DataFileKeyStore>();

            services.AddSingleton<ICryptographyWrapper, CryptographyWrapper>();
            services.AddSingleton<IEncryptionService, EncryptionService>();
            services.AddSingleton<IOemService, OemService>();
            services.AddSingleton<IWindowsSystemService, WindowsSystemService>();

            services.AddSingleton<INetworkLockService, NetworkLockService>();
            services.AddSingleton<IPkfNetworkLockService, PkfNetworkLockService>();

            services.AddSingleton<INetworkHelperService, NetworkHelperService>();
            services.AddSingleton<INetworkInteropService, NetworkInteropService>();

            services.AddSingleton<ISystemServiceEventSink, SystemServiceEventSink>();

            services.AddSingleton<IInternetReachabilityService, InternetReachabilityService>();

            services.AddSingleton<INetworkChangeUpdateService, NetworkChangeUpdateService>();

            services.AddSingleton<IInAppMessagesService, InAppMessagesService>();

            services.AddSingleton<IAccdService, AccdService>();

            services.AddSingleton<IReadOnlyClassesRegistryStorage, ClassesRegistryStorage>();
            // Transient, so each consumer receives its own UserRegistryStorage instance.
            services.AddTransient<IUserRegistryStorage, UserRegistryStorage>();

            services.AddSingleton<IVpnSessionFactory, VpnSessionFactory>();
            services.AddSingleton<IVpnConnectionFactory, VpnConnectionFactory>();
            services.AddSingleton<IVpnConnectionManager, VpnConnectionManager>();
            services.AddSingleton<IVpnConnectionStateManager, VpnConnectionStateManager>();
            services.AddSingleton<IVpnProtocolManager, VpnProtocolManager>();

            services.AddSingleton<IVpnSignOutManager, VpnSignOutManager>();
            services.AddSingleton<IVpnAccountManager, VpnAccountManager>();
            services.AddSingleton<IVpnLocationManager, VpnLocationManager>();

            services.AddSingleton<IVpnDiagnosticsService, VpnDiagnosticsService>();

            services.AddSingleton<ISharedLibLogEnhancer, SharedLibLogEnhancer>();

            services.AddSingleton<IDiagnosticLoggerService, DiagnosticLoggerService>();

            services.AddSingleton<ILatestAppVersionService, LatestAppVersionService>();

            services.AddSingleton<ParametersJsonConverter>();
            // Parameters persist through a dedicated JSON file storage, while the two storages
            // below use the generic JsonFileStorage with a DiskLocation under
            // WindowsCommonResources.
            services.AddSingleton<IStorage<IEnumerable<Parameter>>, ParametersJsonFileStorage>();
            services.AddSingleton<IStorage<IEnumerable<DipConfiguration>>>(c => new JsonFileStorage<IEnumerable<DipConfiguration>>(c.GetRequiredService<IDiskIOService>(), new(DiskArea.WindowsCommonResources, "TokenLib", "DipEndpoints")));
            // Created once while services are registered and captured by the lambda below, so the
            // RecentLocations storage uses this converter instance.
            var placeConverter = new RecentLocationJsonConverter();
            services.AddSingleton<IStorage<IEnumerable<Place>>>(c => new JsonFileStorage<IEnumerable<Place>>(c.GetRequiredService<IDiskIOService>(), new(DiskArea.WindowsCommonResources, "Config", "RecentLocations"), placeConverter));
            services.AddSingleton<IParametersJsonSerializer, ParametersJsonSerializer>();
            services.AddSingleton<IParameterService, ParameterService>();
            services.AddSingleton<IDefaultParametersProvider, DefaultParametersProvider>();

            services.AddSingleton<IIPv6Service, IPv6Service>();

            services.AddSingleton<IManagedSubscriptionFactory, ManagedSubscriptionFactory>();

            services.AddSingleton<ISupportContactService, SupportContactService>();

            services.AddSingleton<IDeviceConnectionLimitHelper, DeviceConnectionLimitHelper>();

            services.AddSingleton<ISharedLibraryRefreshCaller, SharedLibraryRefreshCaller>();

            services.AddSingleton<IEngineConverter, EngineConverter>();
            services.AddSingleton<IMigrationManager, MigrationManager>();

            services.AddSingleton<IFinestGreenUuidToIpDecoder, FinestGreenUuidToIpDecoder>();
            services.AddSingleton<IVpnEndpointReader, VpnEndpointReader>();
            services.AddSingleton<IMagicLoginService, MagicLoginService>();
            services.AddSingleton<IMfaCodeService, MfaCodeService>();
            services.AddSingleton<IVpnReconnectionManager, VpnReconnectionManager>();
            services.AddSingleton<IVpnReconnectionReasonMapping, VpnReconnectionReasonMapping>();
            services.AddSingleton<IVpnFallbackService, VpnFallbackService>();

            // Resolved through IXcClientManager.GetClient; because the registration is a
            // singleton, GetClient is called only once and its result is reused.
            services.AddSingleton<ISharedLibraryTokenService>(c => c.GetRequiredService<IXcClientManager>().GetClient());

            services.AddSingleton<IServicesMonitor, ServicesMonitor>();

            services.AddSingleton<IServerPortHelper, ServerPortHelper>();

            services.AddSingleton<IUpdateExecutor, AutoUpdateExecutorProxy>();
            services.AddSingleton<IAutoUpdateService, AutoUpdateService>();
            services.AddSingleton<IAppActivityManager, AppActivityManager>();
            // Transient, so every resolution of IThreatManagerService builds a fresh
            // ThreatManagerService.
            services.AddTransient<IThreatManagerService, ThreatManagerService>();

            services.AddSingleton<IUpdateUriProvider, WyUpdateUriProvider>();
            services.AddSingleton<ITimerFactory, TimerFactory>();
            services.AddSingleton<IUpdateProvider, WyUpdateProvider>();

            // Hosted services are started by the host when it starts, after the container is
            // built.
            services.AddHostedService<SoldavelNetworkChangeHelper>();
            services.AddHostedService<AppServiceController>();

            services.AddSingleton<ITokenLibraryCallback, TokenLibraryCallback>();

            services.AddSingleton<ITokenApiCaller, TokenApiCaller>();
            services.AddSingleton<ITokenApiHeadersFactory, PostmanMockHeadersFactory>();
            services.AddSingleton<IDipApi, DipApiCaller>();
            services.AddSingleton<IDipService, DipService>();
            services.AddSingleton<IDipSubscriptionIdProvider, DipSubscriptionIdProvider>();
            services.AddSingleton<IDipConfigurationCache, DipConfigurationCache>();
            services.AddSingleton<IVpnEndpointProvider, VpnEndpointProvider>();
            services.AddSingleton<IDipRefreshCaller, DipRefreshCaller>();

            services.AddSingleton<INorvalinSdkFactory, NorvalinSdkFactory>();
            // This registration maps a different interface to TokenApiCaller, so it yields its own
            // singleton, separate from the ITokenApiCaller instance above; forwarding as done for
            // FeatureProvider would share one.
            services.AddSingleton<IInstanceDiscovery, TokenApiCaller>();

            services.AddSingleton<INorvalinSdkConfigurationFactory, NorvalinSdkConfigurationFactory>();
            services.AddSingleton<INorvalinSdkConfigurationManager, NorvalinSdkConfigurationManager>();

            services.AddSingleton<INorvalinSdk, NorvalinSdk>();
            services.AddSingleton<IVpnInstanceCache, VpnInstanceCache>();

            services.AddSingleton<IRecentLocationManager, RecentLocationManager>();
            services.AddSingleton<IConfigEncryptionService, ConfigEncryptionService>();
            services.AddSingleton<IFileAccessControl, FileAccessControl>();

            services.AddTransient<IPkfSplitTunnelNetworkLockConfigManager, PkfSplitTunnelNetworkLockConfigManager>();

            services.AddSingleton<IPkfService, PkfService>();
            services.AddSingleton<ICsiReporter, CsiReporter>();
            services.AddSingleton<ICsiClient, CsiClient>();
            // AddHttpClient also registers ICsiClient as a typed client built with an HttpClient
            // from the client factory; when a single ICsiClient is resolved, the container uses
            // the latest registration, which is this one.
            services.AddHttpClient<ICsiClient, CsiClient>();

            if (!OperatingSystem.IsWindows())
            {
                // No DPAPI or file ACLs here: the stand-ins in stubs/AppServicePlatform.
                services.AddAppServicePlatformStandIns();
            }
        }

        /// <summary>
        /// Runs when the Braze options are configured and resolves the version and
        /// build-configuration helpers from the built ServiceProvider.
        /// </summary>
        private void AddBrazeOptions(BrazeClientOptions options)
        {
            var versionHelper = ServiceProvider.GetRequiredService<IAppVersionHelper>();
            var buildConfigurationHelper = ServiceProvider.GetRequiredService<IBuildConfigurationHelper>();

            options.AppVersionNumber = versionHelper.Version;
            options.AppVersionName = versionHelper.VersionWithBuildFlavor;
            // The download path is the string form of the WindowsCommonResources "Icons" disk
            // location.
            options.DownloadPath = new DiskLocation(DiskArea.WindowsCommonResources, "Icons").ToString();

            var buildConfig = buildConfigurationHelper.BuildConfig;
            // Maps each build configuration to a Braze project; for example, QaBeta and QaRelease
            // both map to BrazeProject.Qa, and any value not listed throws
            // ArgumentOutOfRangeException.
            options.Project = buildConfig switch
            {
                BuildConfiguration.LocalDebug => BrazeProject.Local,
                BuildConfiguration.QaBeta or BuildConfiguration.QaRelease => BrazeProject.Qa,
                BuildConfiguration.ProductionRelease => BrazeProject.Release,
                BuildConfiguration.ProductionBeta => BrazeProject.Beta,
                BuildConfiguration.Storebuilds => BrazeProject.Storebuilds,
                _ => throw new ArgumentOutOfRangeException("Invalid build config")
            };
        }

        /// <summary>
        /// Logs every power status, and on ResumeAutomatic or ResumeSuspend raises SystemWake
        /// before returning the base result.
        /// </summary>
        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            ServiceProvider.GetRequiredService<ILogger<AppService>>().LogInformation($"Power change detected {powerStatus}");
            if (powerStatus is PowerBroadcastStatus.ResumeAutomatic or PowerBroadcastStatus.ResumeSuspend)
            {
                // Handlers run on the thread pool so this callback can return without waiting for
                // them; an exception from a handler ends up in the discarded task instead of
                // reaching this method.
                Task.Run(() =>
                {
                    SystemWake?.Invoke();
                });
            }
            return base.OnPowerEvent(powerStatus);
        }
        /// <summary>
        /// Logs the session change reason and then passes the event to the base implementation.
        /// </summary>
        protected override void OnSessionChange(SessionChangeDescription changeDescription)
        {
            ServiceProvider.GetRequiredService<ILogger<AppService>>().LogInformation($"Session change detected {changeDescription.Reason}");
            base.OnSessionChange(changeDescription);
        }
    }
}
