using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;

namespace BrabeZa.AppService.Tests;

/// <summary>
/// Starts the App Service as its program does (host, registrations, hosted controller, gRPC server with TLS and
/// access token) and reaches it through the contract's own client factory, which reads the port file it writes.
/// The System and VPN Service programs it waits for run first, as the README starts them, in the same data folder.
/// </summary>
public sealed class AppServiceFixture : IDisposable
{
    private readonly CancellationTokenSource _stop = new();
    private readonly Thread _thread;
    private readonly BrabeZa.AppService.AppService _service = new();
    private readonly List<Process> _services = new();
    private readonly HttpListener _ncsi = new();

    public AppServiceFixture()
    {
        // The System Service's connectivity check (its settings file's CheckUrl) finds the internet here.
        // When the port is taken, the README's page server (stubs/NcsiEndpoint) already answers there.
        _ncsi.Prefixes.Add("http://127.0.0.1:58080/");
        try
        {
            _ncsi.Start();
            _ = Task.Run(ServeNcsiAsync);
        }
        catch (HttpListenerException)
        {
        }

        Environment.SetEnvironmentVariable(DiskAreaPaths.DataDirVariable, TestServices.DataRoot);
        _services.Add(StartProgram("017_BrabeZaSystemService", "BrabeZa.SystemService.dll"));
        _services.Add(StartProgram("029_BrabeZaVpnServiceImplementation", "BrabeZa.VpnService.Implementation.dll"));
        _thread = new Thread(() => _service.RunAsIntTests(_stop.Token)) { IsBackground = true };
        _thread.Start();

        var disk = TestServices.Disk;
        var ports = new ServerPortHelper(
            new JsonFileStorage<AppServicePortConfiguration>(disk, new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.AppService.port.json")),
            new JsonFileStorage<VpnServicePortConfiguration>(disk, new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.VpnService.port.json")),
            new JsonFileStorage<SystemServicePortConfiguration>(disk, new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.SystemService.port.json")));
        var factory = new AppServiceClientFactory(disk, ports, new GrpcChannelFactory(), new GrpcCredentialProvider(disk),
            NullLogger<Grpc.AppService.AppServiceClient>.Instance);
        Client = Task.Run(() => factory.GetClient(true)).WaitAsync(TimeSpan.FromSeconds(60)).GetAwaiter().GetResult();
    }

    public Grpc.AppService.AppServiceClient Client { get; }

    public IServiceProvider Services => _service.ServiceProvider;

    // Not part of the library's API: the stand-in's hook that only a test calls.
    [DllImport("libxvclient.dll", EntryPoint = "xc_stub_test_set_activated")]
    private static extern void SetActivated(IntPtr client);

    /// <summary>The test's own call puts the shared library stand-in into the activated state.</summary>
    public void ActivateForTest()
    {
        var adapter = (WindowsClientAdapter)Services.GetRequiredService<IXcClientManager>().GetClient();
        var client = (Xc.Client)typeof(WindowsClientAdapter).GetField("_client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(adapter);
        var impl = (XcImpl.XcClient)typeof(Xc.Client).GetField("impl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);
        SetActivated(impl.__Instance);
    }

    public void Dispose()
    {
        _stop.Cancel();
        _thread.Join(TimeSpan.FromSeconds(30));
        foreach (var process in _services)
        {
            process.Kill(true);
            process.WaitForExit(10000);
        }
        _ncsi.Close();
        try { Directory.Delete(TestServices.DataRoot, true); } catch (IOException) { }
    }

    private async Task ServeNcsiAsync()
    {
        while (_ncsi.IsListening)
        {
            try
            {
                var context = await _ncsi.GetContextAsync();
                var body = System.Text.Encoding.ASCII.GetBytes("Microsoft NCSI");
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
            catch (Exception) when (!_ncsi.IsListening)
            {
            }
        }
    }

    /// <summary>
    /// tests/&lt;test project&gt;/bin/&lt;Configuration&gt;/net10.0 -> &lt;part&gt;/bin/&lt;Configuration&gt;/net10.0, with no
    /// standard input.
    /// </summary>
    private static Process StartProgram(string part, string dll)
    {
        var testDirectory = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        var root = testDirectory.Parent.Parent.Parent.Parent.Parent.FullName;
        var directory = Path.Combine(root, part, "bin", testDirectory.Parent.Name, testDirectory.Name);
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = directory,
        };
        start.ArgumentList.Add("exec");
        start.ArgumentList.Add(Path.Combine(directory, dll));
        start.Environment[DiskAreaPaths.DataDirVariable] = TestServices.DataRoot;
        var process = Process.Start(start);
        process.StandardInput.Close();
        process.OutputDataReceived += (_, _) => { };
        process.ErrorDataReceived += (_, _) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        return process;
    }
}
