/*
 * Hosts the VPN engine as a CustomWindowsService identified by ServiceType.VpnService.
 * ConfigureHost adds a gRPC server to the host builder and hooks ConfigureServices, which
 * registers user and device identity, log collection, the Lightway, OpenVPN and WireGuard stacks,
 * the request handler, the gRPC server factory and the port helper. Platform services depend on an
 * operating system check made at registration, and VpnServiceController is added as the hosted
 * service.
 */
using BrabeZa.Common;
using BrabeZa.Common.Grpc;
using BrabeZa.Common.Logging;
using BrabeZa.Common.Management;
using BrabeZa.Common.Networking;
using BrabeZa.Common.Permissions;
using BrabeZa.Common.Persistence;
using BrabeZa.Common.Service;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.VpnService.Implementation;
using BrabeZa.VpnService.Implementation.Lightway;
using BrabeZa.VpnService.Implementation.Logging;
using BrabeZa.VpnService.Implementation.OpenVPN;
using BrabeZa.VpnService.Implementation.Services;
using BrabeZa.VpnService.Implementation.WireGuard;
using BrabeZa.VpnService.Platform;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using ServiceType = BrabeZa.Common.Shared.IO.ServiceType;

namespace BrabeZa.VpnService
{
    public class VpnService : CustomWindowsService
    {
        public VpnService()
        {
            // ServiceName is set as a property in the constructor, while the description and the
            // service type come from overrides.
            ServiceName = "VpnService";
        }

        public override string ServiceDescription => "VPN Service";

        public override ServiceType ServiceType => ServiceType.VpnService;

        /// <summary>
        /// IHostBuilder collects ConfigureServices callbacks and runs them when the host is built,
        /// passing the host's configuration into the ConfigureServices method below.
        /// </summary>
        protected override IHostBuilder ConfigureHost(IHostBuilder hostBuilder) =>
            hostBuilder
                .AddGrpcServer()
                .ConfigureServices((hostContext, services) => ConfigureServices(hostContext.Configuration, services));

        private void ConfigureServices(IConfiguration configuration, IServiceCollection services)
        {
            services.AddLogging();

            // Binds TestSettings to the Test configuration section; if that section is absent, the
            // options keep their default values.
            services.AddOptions<TestSettings>()
                .Bind(configuration.GetSection("Test"));

            // Singletons here share one instance per container and are built on first resolution,
            // so the order of registration in this method does not set the order of construction.
            services.AddSingleton<IUserInformation, UserInformation>();
            services.AddSingleton<IXDeviceIdProvider, XDeviceIdProvider>();
            // Transient: each consumer that asks for IUserRegistryStorage gets its own new
            // instance.
            services.AddTransient<IUserRegistryStorage, UserRegistryStorage>();

            services.AddSingleton<IObfuscationUtil, ObfuscationUtil>();
            services.AddSingleton<ILogCollector, LogCollector>();

            services.AddSingleton<ILightwayConfigManager, LightwayConfigManager>();
            services.AddSingleton<ILightwayStreamProcessor, LightwayStreamProcessor>();
            services.AddSingleton<ILightwayConnector, LightwayConnector>();
            services.AddSingleton<ILightwayHealthChecker, LightwayHealthChecker>();
            services.AddSingleton<ILightwayService, LightwayService>();

            services.AddSingleton<IOpenVPNConfigSanitizer, OpenVPNConfigSanitizer>();
            services.AddSingleton<IOpenVPNConfigManager, OpenVPNConfigManager>();
            services.AddSingleton<IOpenVPNStreamProcessor, OpenVPNStreamProcessor>();
            services.AddSingleton<IOpenVPNConnector, OpenVPNConnector>();
            services.AddSingleton<IOpenVPNService, OpenVPNService>();
            services.AddSingleton<IDriverService, DriverService>();
            services.AddSingleton<INetworkHelperService, NetworkHelperService>();
            // The iphlpapi class exists here only as the stand-in of stubs/IpHlpApiRoutes.
            services.AddSingleton<INetworkInteropService, NetworkInteropService>();

            services.AddSingleton<IWireGuardAdapterService, WireGuardAdapterService>();
            services.AddSingleton<IWireGuardStreamProcessor, WireGuardStreamProcessor>();
            services.AddSingleton<IWireGuardConnectionMonitor, WireGuardConnectionMonitor>();
            services.AddSingleton<IWireGuardConnector, WireGuardConnector>();
            services.AddSingleton<IWireGuardService, WireGuardService>();

            services.AddSingleton<IVpnServiceHandler, VpnServiceHandler>();
            // Registered by its concrete type; the namespace prefix is needed because this class
            // is also named VpnService.
            services.AddSingleton<Implementation.VpnService>();
            services.AddSingleton<IGrpcServerFactory, VpnGrpcServerFactory>();
            services.AddSingleton<IServerPortHelper, ServerPortHelper>();

            // The check runs once, while services are registered, so a host runs with exactly one
            // of the two platform setups.
            if (OperatingSystem.IsWindows())
            {
                services.AddSingleton<IConfigEncryptionService, ConfigEncryptionService>();
            }
            else
            {
                // No DPAPI, WMI, IP helper API or file ACLs here: the stand-ins in stubs/VpnServicePlatform.
                services.AddVpnServicePlatformStandIns();
            }

            // The controller is the only hosted service; it starts the gRPC server.
            services.AddHostedService<VpnServiceController>();
        }
    }
}
