/*
 * Declares how network-lock and split-tunnel settings are read, from the preference service or as
 * JSON, and saved to disk, returning where they were saved; the enums name the lock and
 * split-tunnel modes.
 */
using System.Collections.Generic;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.AppService.Implementation.Vpn.Connection
{
    public interface IPkfSplitTunnelNetworkLockConfigManager
    {
        PkfNetworkLockMode RetrieveNetworkLockConfig();

        (PkfSplitTunnelMode, List<string>) RetrieveSplitTunnelConfig();

        PkfSplitTunnelNetworkLockConfig RetrieveConfigFromPreferenceService();

        string RetrieveConfigJson();

        DiskLocation Save();
    }

    public enum PkfNetworkLockMode
    {
        Disabled,
        BlockAll,
        BlockExceptLocalTraffic
    }

    public enum PkfSplitTunnelMode
    {
        Disabled,
        Whitelist,
        Blacklist
    }
}
