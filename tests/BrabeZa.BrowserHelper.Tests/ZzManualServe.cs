using BrabeZa.Common.Shared.IO;
using Xunit;
namespace BrabeZa.BrowserHelper.Tests;
public class ZzManualServe
{
    [Fact]
    public async Task Serve()
    {
        if (Environment.GetEnvironmentVariable("BZ008_MANUAL") == null) return;
        var root = Environment.GetEnvironmentVariable("BZ008_MANUAL");
        using var f = new HelperFixture();
        foreach (var dir in new[] { "AccessTokens", "Ports" })
        {
            Directory.CreateDirectory(Path.Combine(root, dir));
            foreach (var file in Directory.GetFiles(Path.Combine(DiskAreaPaths.DataRoot, dir)))
                File.Copy(file, Path.Combine(root, dir, Path.GetFileName(file)), true);
        }
        File.WriteAllText(Path.Combine(root, "ready"), "");
        var t = Task.Run(async () => { for (var i = 0; i < 600; i++) { await Task.Delay(1000); if (File.Exists(Path.Combine(root, "netchange"))) { File.Delete(Path.Combine(root, "netchange")); f.Service.Reachability.Set(new BrabeZa.AppService.Grpc.GetInternetReachabilityReply { State = BrabeZa.AppService.Grpc.AppInternetConnectivityState.NoInternet }); } } });
        while (!File.Exists(Path.Combine(root, "stop"))) await Task.Delay(500);
    }
}
