/*
 * Contract for writing OpenVPN config and credential files, returning their locations, and
 * deleting them.
 */
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.VpnService.Implementation.OpenVPN
{
    public interface IOpenVPNConfigManager
    {
        DiskLocation SaveConfig(string openVPNConfig, bool tcpProtocol, bool useDco);

        DiskLocation SaveCredentials(string endpointUsername, string endpointPassword);

        void DeleteConfigFiles();
    }
}
