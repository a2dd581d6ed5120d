using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using BrabeZa.Common.Logging;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.Common.Shared.IO;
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
        var tokens = Path.Combine(DiskAreaPaths.DataRoot, "AccessTokens");
        Directory.CreateDirectory(tokens);
        File.WriteAllText(Path.Combine(tokens, "VpnService_AccessToken"), Guid.NewGuid().ToString("N"));

        using var caKey = RSA.Create(2048);
        var caRequest = new CertificateRequest("CN=Test CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        var now = DateTimeOffset.UtcNow;
        using var ca = caRequest.CreateSelfSigned(now.AddDays(-1), now.AddDays(2));
        foreach (var name in new[] { "system-service-ca.cert", "local-service-ca.cert" })
        {
            File.WriteAllText(Path.Combine(tokens, name), ca.ExportCertificatePem());
        }

        foreach (var pair in new[] { "system-service", "local-service" })
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest($"CN={pair}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(System.Net.IPAddress.Loopback);
            names.AddDnsName("localhost");
            request.CertificateExtensions.Add(names.Build());
            using var cert = request.Create(ca, now.AddDays(-1), now.AddDays(1), Guid.NewGuid().ToByteArray());
            File.WriteAllText(Path.Combine(tokens, pair + ".cert"), cert.ExportCertificatePem());
            File.WriteAllText(Path.Combine(tokens, pair + ".key"), key.ExportPkcs8PrivateKeyPem());
        }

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
