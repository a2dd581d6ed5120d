// Registers the VPN service's stand-ins for Windows-only services (WMI, file ACLs, DPAPI) on other systems.
using BrabeZa.Common.Management;
using BrabeZa.Common.Permissions;
using BrabeZa.VpnService.Implementation.Lightway;
using Microsoft.Extensions.DependencyInjection;

namespace BrabeZa.VpnService.Platform;

public static class PlatformStandIns
{
    public static IServiceCollection AddVpnServicePlatformStandIns(this IServiceCollection services)
    {
        services.AddSingleton<IWmiService, WmiServiceStandIn>();
        services.AddSingleton<IFileAccessControl, FileAccessControlStandIn>();
        services.AddSingleton<IConfigEncryptionService, ConfigEncryptionServiceStandIn>();
        return services;
    }
}
