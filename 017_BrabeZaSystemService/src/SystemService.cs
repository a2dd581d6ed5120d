/*
 * Hosts the system service as a Windows service: it fixes the service name and type, adds the
 * updater to the host builder, then registers the dependencies in one callback. Nearly all
 * registrations are singletons, so one instance of each is shared for the life of the process;
 * only IUserRegistryStorage is transient. The concrete Implementation.SystemService is registered
 * once and the ISystemService interface resolves to that same object, so the gRPC server factory
 * and interface consumers share its state. SystemServiceController is added as a hosted service,
 * which the host starts when it runs.
 */
using System.Runtime.Versioning;
using BrabeZa.Common;
using BrabeZa.Common.Networking;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Management;
using BrabeZa.Common.Grpc;
using BrabeZa.Common.Registry;
using BrabeZa.Common.Service;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.IO;
using BrabeZa.SystemService.Implementation;
using BrabeZa.SystemService.Implementation.Credential;
using BrabeZa.SystemService.Implementation.Services;
using BrabeZa.SystemService.Implementation.SplitTunnel;
using BrabeZa.SystemService.Grpc;
using KAPE.Updater.Interfaces;
using KAPE.Updater.UpdaterStrategies.WyUpdate;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace BrabeZa.SystemService
{
    public class SystemService : CustomWindowsService
    {
        [SupportedOSPlatform("Windows")]
        public SystemService()
        {
            // SupportedOSPlatform marks this constructor as Windows-only for the platform
            // compatibility analyzer.
            ServiceName = "SystemService";
        }

        public override string ServiceDescription => "System Service";

        public override ServiceType ServiceType => ServiceType.SystemService;

        protected override IHostBuilder ConfigureHost(IHostBuilder hostBuilder)
        {
            // The updater is added first and this ConfigureServices callback is chained after it,
            // so its registrations run in that order.
            return ServiceBuilder.AddUpdater(hostBuilder)
                .ConfigureServices((hostContext, services) =>
                {
                    ConfigureServices(hostContext.Configuration, services);
                });
        }

        private void ConfigureServices(IConfiguration configuration, IServiceCollection services)
        {
            services.AddLogging();

            // Binds the "Test" configuration section to TestSettings; if the section is absent the
            // options keep their default values.
            services.AddOptions<TestSettings>()
                .Bind(configuration.GetSection("Test"));

            services.AddSingleton<IUserInformation, UserInformation>();
            services.AddSingleton<IXDeviceIdProvider, XDeviceIdProvider>();
            services.AddSingleton<IWindowsErrorReporting, WindowsErrorReporting>();
            services.AddSingleton<IServiceControllerFactory, ServiceControllerFactory>();
            services.AddSingleton<ISplitTunnelServiceController, SplitTunnelServiceController>();
            services.AddSingleton<ISplitTunnelDriver, SplitTunnelDriver>();
            services.AddSingleton<Implementation.SystemService>();
            // Resolving the interface returns the concrete singleton from the line above instead
            // of creating a second instance.
            services.AddSingleton<Implementation.ISystemService>((c) => c.GetRequiredService<Implementation.SystemService>());
            // SystemGrpcServerFactory takes Implementation.SystemService in its constructor, so it
            // receives that same singleton.
            services.AddSingleton<IGrpcServerFactory, SystemGrpcServerFactory>();
            services.AddSingleton<IInternetReachabilityService, InternetReachabilityService>();
            services.AddSingleton<IConnectivityChecks, ConnectivityChecks>();
            services.AddSingleton<IFilterManager, FilterManager>();
            services.AddSingleton<IPkfDriverManager, PkfDriverManager>();
            services.AddSingleton<INetworkChangeService, NetworkChangeService>();
            services.AddSingleton<INetworkHelperService, NetworkHelperService>();
            services.AddSingleton<INetworkInteropService, NetworkInteropService>();
            services.AddSingleton<IRouteService, RouteService>();
            services.AddSingleton<IDnsFilterProvider, DnsFilterProvider>();
            services.AddSingleton<IHttpRequestCheckHttpClientFactory, HttpRequestCheckHttpClientFactory>();
            // Transient, so each resolution creates a new UserRegistryStorage instead of sharing
            // one.
            services.AddTransient<IUserRegistryStorage, UserRegistryStorage>();
            services.AddSingleton<IServerPortHelper, ServerPortHelper>();
            services.AddSingleton<ILegacyCredential, LegacyCredential>();
            services.AddSingleton<IAutoUpdateService, AutoUpdateService>();
            services.AddSingleton<IGatewayService, GatewayService>();
            services.AddSingleton<IUpdateExecutor, WyUpdateExecutor>();
            // The check runs at runtime, so this registration is made only when the process is not
            // running on Windows.
            if (!System.OperatingSystem.IsWindows())
            {
                // No WMI here: the VPN Service's stand-in adapters (stubs/VpnServicePlatform).
                services.AddSingleton<IWmiService, BrabeZa.VpnService.Platform.WmiServiceStandIn>();
            }

            // Registered last, once everything it may depend on has been added to the collection.
            services.AddHostedService<SystemServiceController>();
        }
    }
}
