using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Services.Common.Tls;
using BrabeZa.UI.CLI;
using Grpc.Core;
using Grpc.Core.Interceptors;
using Xunit;

namespace BrabeZa.CLI.Tests;

/// <summary>
/// Lays out in a temporary data folder what the installer and the App Service leave for the CLI (the access token,
/// the TLS files, the port file), serves <see cref="TestAppService"/> on 127.0.0.1 with TLS and the token, and runs
/// the CLI's own entry point with its console output captured.
/// </summary>
public sealed class CliFixture : IDisposable
{
    private static readonly SemaphoreSlim ConsoleLock = new(1);
    private readonly Server _server;

    public CliFixture()
    {
        DiskAreaPaths.DataRoot = Path.Combine(Path.GetTempPath(), "brabeza-cli-tests-" + Guid.NewGuid().ToString("N"));
        var tokens = Path.Combine(DiskAreaPaths.DataRoot, "AccessTokens");
        Directory.CreateDirectory(tokens);
        var token = Guid.NewGuid().ToString("N");
        File.WriteAllText(Path.Combine(tokens, "AppService_AccessToken"), token);
        WriteTlsFiles(tokens);

        _server = new Server
        {
            Services =
            {
                global::BrabeZa.AppService.Grpc.AppService.BindService(Service).Intercept(new AccessTokenServerInterceptor(token))
            },
            Ports = { new ServerPort("127.0.0.1", 0, ServiceCredentialsFactory.GetCredentials(ServiceType.AppService, new DiskIOService())) }
        };
        _server.Start();
        var ports = Path.Combine(DiskAreaPaths.DataRoot, "Ports");
        Directory.CreateDirectory(ports);
        File.WriteAllText(Path.Combine(ports, "BrabeZa.AppService.port.json"),
            $"{{\"Url\":\"127.0.0.1\",\"Port\":{_server.Ports.First().BoundPort}}}");
    }

    public TestAppService Service { get; } = new();

    /// <summary>Runs the program as "BrabeZa.UI.CLI args..." does; returns its exit code and what it printed.</summary>
    public async Task<(int Code, string Output)> Run(params string[] args)
    {
        await ConsoleLock.WaitAsync();
        var original = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            var code = await Program.Main(args);
            return (code, output.ToString());
        }
        finally
        {
            Console.SetOut(original);
            ConsoleLock.Release();
        }
    }

    private static void WriteTlsFiles(string folder)
    {
        using var caKey = RSA.Create(2048);
        var caRequest = new CertificateRequest("CN=Test CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        var now = DateTimeOffset.UtcNow;
        using var ca = caRequest.CreateSelfSigned(now.AddDays(-1), now.AddDays(2));
        foreach (var name in new[] { "local-service-ca.cert", "unprivileged-ca.cert" })
            File.WriteAllText(Path.Combine(folder, name), ca.ExportCertificatePem());

        foreach (var pair in new[] { "local-service", "unprivileged" })
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest($"CN={pair}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(System.Net.IPAddress.Loopback);
            names.AddDnsName("localhost");
            request.CertificateExtensions.Add(names.Build());
            using var cert = request.Create(ca, now.AddDays(-1), now.AddDays(1), Guid.NewGuid().ToByteArray());
            File.WriteAllText(Path.Combine(folder, pair + ".cert"), cert.ExportCertificatePem());
            File.WriteAllText(Path.Combine(folder, pair + ".key"), key.ExportPkcs8PrivateKeyPem());
        }
    }

    public void Dispose()
    {
        _server.KillAsync().Wait(TimeSpan.FromSeconds(10));
        try { Directory.Delete(DiskAreaPaths.DataRoot, true); } catch (IOException) { }
    }
}
