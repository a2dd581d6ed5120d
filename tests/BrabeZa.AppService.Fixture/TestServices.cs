using BrabeZa.Common.Shared.IO;
using BrabeZa.Tests.Shared;

namespace BrabeZa.AppService.Tests;

/// <summary>
/// One data folder for the whole run (the disk areas are process-wide), holding what the installer would write:
/// the access tokens and TLS pairs of the three services and of the App Service's clients, and the shared
/// library's location list.
/// </summary>
public static class TestServices
{
    public static readonly IDiskIOService Disk = new DiskIOService();

    static TestServices()
    {
        DiskAreaPaths.DataRoot = Path.Combine(Path.GetTempPath(), "brabeza-app-tests-" + Guid.NewGuid().ToString("N"));
        ServiceSecrets.Write(Path.Combine(DiskAreaPaths.DataRoot, "AccessTokens"),
            new[] { "AppService_AccessToken", "VpnService_AccessToken", "SysService_AccessToken" },
            new[] { "system-service", "local-service", "unprivileged" });

        // An older engine's preferences, left for the migration at the App Service's start (a JSON string of JSON).
        var migration = Path.Combine(DiskAreaPaths.DataRoot, "Config", "Migration");
        Directory.CreateDirectory(migration);
        File.WriteAllText(Path.Combine(migration, "BrabeZa.Client.Engine.Preferences"),
            System.Text.Json.JsonSerializer.Serialize(System.Text.Json.JsonSerializer.Serialize(new { PkfTunnels = MigratedPkfTunnels })));

        // The stand-in of the shared library serves this location list once activated.
        var xvClient = Path.Combine(DiskAreaPaths.DataRoot, "XvClient");
        Directory.CreateDirectory(xvClient);
        File.WriteAllText(Path.Combine(xvClient, "vpn_root.txt"), string.Join("\n",
            "continent|eu|Europe",
            "country|de|DE|Germany",
            "location|11|Germany - Berlin",
            "endpoint|helium_udp|berlin.example|127.0.0.2|443||user|pass",
            "endpoint|helium_udp|berlin2.example|127.0.0.4|443||user|pass",
            "location|12|Germany - Frankfurt",
            "endpoint|openvpn_udp|fra.example|127.0.0.3|1194||user|pass",
            "recommended|DE", ""));
        // ... and announces this release to every client.
        File.WriteAllText(Path.Combine(xvClient, "latest_app.txt"), LatestVersion + "|https://www.example.com/download\n");
    }

    public const int MigratedPkfTunnels = 3;

    public const string LatestVersion = "12.4.1";

    public static string DataRoot => DiskAreaPaths.DataRoot;
}
