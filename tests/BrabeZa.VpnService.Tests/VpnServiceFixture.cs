using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using BrabeZa.VpnService.Grpc;
using Microsoft.Extensions.Logging.Abstractions;

namespace BrabeZa.VpnService.Tests;

/// <summary>
/// Starts the VPN service as its program does (host, registrations, hosted controller, gRPC server with TLS and
/// access token) and reaches it through the contract's own client factory, which reads the port file it writes.
/// </summary>
public sealed class VpnServiceFixture : IDisposable
{
    private readonly CancellationTokenSource _stop = new();
    private readonly Thread _service;

    public VpnServiceFixture()
    {
        _ = TestServices.DataRoot;
        var service = new BrabeZa.VpnService.VpnService();
        _service = new Thread(() => service.RunAsIntTests(_stop.Token)) { IsBackground = true };
        _service.Start();

        var disk = TestServices.Disk;
        var ports = new ServerPortHelper(
            new JsonFileStorage<AppServicePortConfiguration>(disk, new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.AppService.port.json")),
            new JsonFileStorage<VpnServicePortConfiguration>(disk, new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.VpnService.port.json")),
            new JsonFileStorage<SystemServicePortConfiguration>(disk, new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.SystemService.port.json")));
        var factory = new VpnServiceClientFactory(disk, ports, new GrpcChannelFactory(), new GrpcCredentialProvider(disk),
            NullLogger<Grpc.VpnService.VpnServiceClient>.Instance);
        Client = Task.Run(() => factory.GetClient(true)).WaitAsync(TimeSpan.FromSeconds(60)).GetAwaiter().GetResult();
    }

    public Grpc.VpnService.VpnServiceClient Client { get; }

    public void Dispose()
    {
        _stop.Cancel();
        _service.Join(TimeSpan.FromSeconds(30));
    }
}
