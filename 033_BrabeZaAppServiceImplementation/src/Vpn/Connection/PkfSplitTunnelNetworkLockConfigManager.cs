/*
 * Builds the combined split tunnel and network lock settings from stored parameters, then turns
 * them into indented snake_case JSON, encrypts the UTF-8 bytes and writes them to a file in the
 * common app data config folder. Save drives the chain: RetrieveConfigJson calls
 * RetrieveConfigFromPreferenceService, which calls RetrieveSplitTunnelConfig and
 * RetrieveNetworkLockConfig. Each call reads fresh parameter values, so nothing is cached between
 * calls. The only shared state is the injected services and the fixed target folder.
 */
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.IO;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using BrabeZa.Common.Permissions;

namespace BrabeZa.AppService.Implementation.Vpn.Connection
{
    public class PkfSplitTunnelNetworkLockConfigManager : IPkfSplitTunnelNetworkLockConfigManager
    {
        private readonly IDiskIOService _diskIOService;
        private readonly IConfigEncryptionService _configEncryptionService;
        private readonly IFileAccessControl _fileAccessControl;
        private readonly IParameterService _parameterService;

        /// <summary>
        /// Fixed folder that Save combines with the config file name to get the target path.
        /// </summary>
        private readonly DiskFolder _configDir =
            new DiskFolder(DiskArea.CommonAppData, "Lightway\\Config");
        public PkfSplitTunnelNetworkLockConfigManager(IParameterService parameterService, IDiskIOService diskIOService, IConfigEncryptionService configEncryptionService, IFileAccessControl fileAccessControl)
        {
            _parameterService = parameterService;
            _diskIOService = diskIOService;
            _configEncryptionService = configEncryptionService;
            _fileAccessControl = fileAccessControl;
        }

        public PkfNetworkLockMode RetrieveNetworkLockConfig()
        {
            var networkLockIsOn = _parameterService.GetParameter(ParameterName.NetworkLockEnabled).NetworkLockEnabled;
            var networkLockAllowLocalTraffic = _parameterService.GetParameter(ParameterName.NetworkLockAllowLocal).NetworkLockAllowLocal;

            // Enabled with local traffic allowed gives BlockExceptLocalTraffic, and enabled
            // without it gives BlockAll. When the lock is off the mode is Disabled whatever the
            // allow-local setting is.
            return networkLockIsOn
                ? networkLockAllowLocalTraffic
                    ? PkfNetworkLockMode.BlockExceptLocalTraffic
                    : PkfNetworkLockMode.BlockAll
                : PkfNetworkLockMode.Disabled;
        }

        public (PkfSplitTunnelMode, List<string>) RetrieveSplitTunnelConfig()
        {
            var splitTunnelMode = _parameterService.GetParameter(ParameterName.SplitTunnelMode).SplitTunnelMode;
            var splitTunnelApplications = _parameterService.GetParameter(ParameterName.SplitTunnelApplications).SplitTunnelApplications;

            // Both path lists are built before the mode is checked, even when the mode turns out
            // to be Off.
            var executableList = splitTunnelApplications.InternetApplications.Select(e => e.ApplicationPath).ToList();
            var excludedList = splitTunnelApplications.VpnApplications.Select(e => e.ApplicationPath).ToList();

            // Exclude pairs Blacklist with the InternetApplications paths, and Include pairs
            // Whitelist with the VpnApplications paths. Off and Unspecified give an empty list.
            // Any other enum value throws InvalidOperationException.
            return splitTunnelMode switch
            {
                SplitTunnelMode.Off or SplitTunnelMode.Unspecified => (PkfSplitTunnelMode.Disabled, new List<string>()),
                SplitTunnelMode.Exclude => (PkfSplitTunnelMode.Blacklist, executableList),
                SplitTunnelMode.Include => (PkfSplitTunnelMode.Whitelist, excludedList),
                _ => throw new InvalidOperationException()
            };
        }

        public PkfSplitTunnelNetworkLockConfig RetrieveConfigFromPreferenceService()
        {
            var config = new PkfSplitTunnelNetworkLockConfig();
            (config.SplitTunnelMode, config.SplitTunnelProcesses) = RetrieveSplitTunnelConfig();
            config.NetworkLockMode = RetrieveNetworkLockConfig();

            return config;
        }

        public string RetrieveConfigJson()
        {
            // Property names become snake case, so NetworkLockMode is written as
            // network_lock_mode, while the enum values stay as names through the property
            // attributes.
            return JsonConvert.SerializeObject(RetrieveConfigFromPreferenceService(), new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy()
                },
                Formatting = Formatting.Indented,
            });
        }

        public DiskLocation Save()
        {
            var json = RetrieveConfigJson();
            var bytes = Encoding.UTF8.GetBytes(json);
            var filePath = _configDir.CombineFile("pkf-split-tunnel-network-lock.config");
            _diskIOService.CreateDirectory(filePath);            
            // The file is created through the access control service before any content is
            // written. The write below then fills that same path.
            _fileAccessControl.CreateFileWithPermissions(filePath, null);
            // After this step the file holds the output of Protect, not readable JSON.
            bytes = _configEncryptionService.Protect(bytes);
            _diskIOService.WriteAllBytes(filePath, bytes);
            return filePath;
        }
    }
}
