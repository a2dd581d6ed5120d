using BrabeZa.Common.Logging;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Tests.Shared;
using BrabeZa.VpnService.Implementation.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BrabeZa.VpnService.Tests;

/// <summary>
/// One data folder for the whole run (the disk areas are process-wide), holding what the installer would write:
/// the access token and the TLS files of the VPN service and of its client.
/// </summary>
public static class TestServices
{
    public const string DataFolder = "data folder";

    public static readonly IDiskIOService Disk = new DiskIOService();
    public static readonly IBuildConfigurationHelper Build = new BuildConfigurationHelper();

    static TestServices()
    {
        DiskAreaPaths.DataRoot = Path.Combine(Path.GetTempPath(), "brabeza-vpn-tests-" + Guid.NewGuid().ToString("N"));
        ServiceSecrets.Write(Path.Combine(DiskAreaPaths.DataRoot, "AccessTokens"), new[] { "VpnService_AccessToken" },
            new[] { "system-service", "local-service" });

        // netsh.exe is found on the PATH, as on Windows in System32.
        Environment.SetEnvironmentVariable("PATH", AppContext.BaseDirectory + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
    }

    public static string DataRoot => DiskAreaPaths.DataRoot;

    public static LogCollector LogCollector() => new(NullLogger<LogCollector>.Instance, new ObfuscationUtil());
}

[CollectionDefinition(TestServices.DataFolder)]
public class DataFolderCollection
{
}
