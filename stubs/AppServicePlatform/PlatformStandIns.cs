// Registers the App Service's stand-ins for Windows-only services (WMI, DPAPI, file ACLs) on other systems.
using BrabeZa.AppService.Implementation.Encryption;
using BrabeZa.AppService.Implementation.Services;
using BrabeZa.Common.Management;
using BrabeZa.Common.Permissions;
using BrabeZa.VpnService.Platform;
using Microsoft.Extensions.DependencyInjection;

namespace BrabeZa.AppService.Platform;

public static class PlatformStandIns
{
    public static IServiceCollection AddAppServicePlatformStandIns(this IServiceCollection services)
    {
        services.AddSingleton<IWmiService, WmiServiceStandIn>();
        services.AddSingleton<ICryptographyWrapper, CryptographyWrapperStandIn>();
        services.AddSingleton<IConfigEncryptionService, ConfigEncryptionServiceStandIn>();
        services.AddSingleton<IFileAccessControl, FileAccessControlStandIn>();
        return services;
    }
}
