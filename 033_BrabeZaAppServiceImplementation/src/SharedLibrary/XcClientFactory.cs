using BrabeZa.Common.Shared.IO;
using Xc;

namespace BrabeZa.AppService.Implementation.SharedLibrary
{
    /// <summary>
    /// Creates the shared library client for an API environment; its settings and icons live in the App Service's
    /// data folder.
    /// </summary>
    public class XcClientFactory : IXcClientFactory
    {
        private const VpnProtocol _supportedProtocols =
            VpnProtocol.OpenVpnUdp | VpnProtocol.OpenVpnTcp | VpnProtocol.HeliumUdp | VpnProtocol.HeliumTcp | VpnProtocol.WireGuard;

        private readonly IDiskIOService _diskIOService;

        public XcClientFactory(IDiskIOService diskIOService)
        {
            _diskIOService = diskIOService;
        }

        public IClient GetClient(ApiEndpointOptions apiEndpointOptions)
        {
            var settingsFolder = new DiskLocation(DiskArea.WindowsCommonResources, "XvClient", string.Empty);
            var iconsFolder = new DiskLocation(DiskArea.WindowsCommonResources, "Icons", string.Empty);
            _diskIOService.CreateDirectory(settingsFolder);
            _diskIOService.CreateDirectory(iconsFolder);

            var options = new ClientOptions
            {
                SettingsPath = settingsFolder.ToString(),
                IconsPath = iconsFolder.ToString(),
                SupportedProtocols = _supportedProtocols,
                Staging = apiEndpointOptions.Environment == ApiEndpointOptions.Staging
            };

            // A test environment names its own API host (and may fix the reported country); production keeps the
            // library's own discovery.
            if (apiEndpointOptions.TestMode)
            {
                options.ApiHost = apiEndpointOptions.ApiHost;
                options.ApiDiscoveryBehavior = ApiDiscoveryBehavior.Never;
                if (!string.IsNullOrEmpty(apiEndpointOptions.CountryOverride))
                {
                    options.ConnStatusOverride = apiEndpointOptions.GenerateConnStatusOverride();
                }
            }

            return new Client(options);
        }
    }
}
