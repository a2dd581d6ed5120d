/*
 * Brings up the System Service for a whole test collection and hands out a gRPC client to it. The
 * constructor order matters: the data folder variable and access tokens first, then the route
 * table, the parameters file and the HTTP listener, then the process with its output captured.
 * Last comes Connect, which waits for the service's port file. Tests steer the service through
 * NcsiAnswer and by rewriting RouteTable; Dispose kills the process tree and deletes the temporary
 * root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.Configuration;
using BrabeZa.Common.Shared.Grpc;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Common.Shared.Persistence;
using BrabeZa.SystemService.Grpc;
using BrabeZa.Tests.Shared;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BrabeZa.SystemService.Tests
{
    /// <summary>
    /// Starts the System Service program as the README does, with no standard input, in a data folder of its own
    /// (access token and TLS files as the installer leaves them), a route table with a default route via 10.0.0.1
    /// on the loopback interface, and a local connectivity-check endpoint whose answer the tests choose.
    /// Talks to it through the System contract's own client factory.
    /// </summary>
    public sealed class SystemServiceFixture : IDisposable
    {
        /// <summary>
        /// Must equal the gateway column of the default-route row written to RouteTable, since the
        /// tests compare GetDefaultGatewayIP against it.
        /// </summary>
        public const string Gateway = "10.0.0.1";
        public const string NcsiBody = "Microsoft NCSI";

        private readonly string _root = Path.Combine(Path.GetTempPath(), "brabeza-sys-" + Guid.NewGuid().ToString("N"));
        private readonly HttpListener _listener = new HttpListener();
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();
        /// <summary>
        /// Volatile because ServeNcsiAsync reads it on a pool thread while tests assign it through
        /// NcsiAnswer.
        /// </summary>
        private volatile string _ncsiAnswer = NcsiBody;

        public SystemServiceFixture()
        {
            var dataDir = Path.Combine(_root, "data");
            // Set in this process as well, so the disk-area helpers used by Connect and
            // CreateChannelWithoutToken resolve the same data folder as the service.
            Environment.SetEnvironmentVariable(DiskAreaPaths.DataDirVariable, dataDir);
            ServiceSecrets.Write(Path.Combine(dataDir, "AccessTokens"), new[] { "SysService_AccessToken" }, new[] { "system-service", "local-service" });

            // A header and one row in the Linux route table layout. A destination and mask of all
            // zeros make the row the default route, so a table cut back to the header has no
            // default route.
            File.WriteAllText(RouteTable,
                "Iface\tDestination\tGateway \tFlags\tRefCnt\tUse\tMetric\tMask\t\tMTU\tWindow\tIRTT\n" +
                "lo\t00000000\t0100000A\t0003\t0\t0\t0\t00000000\t0\t0\t0\n");

            // The parameters file of the data folder comes after the program's settings file, so its check URL wins.
            var port = FreePort();
            Directory.CreateDirectory(Path.Combine(dataDir, "Parameters"));
            File.WriteAllText(Path.Combine(dataDir, "Parameters", "Parameters.json"),
                $"{{ \"ConnectivityChecks\": {{ \"CheckUrl\": \"http://127.0.0.1:{port}/ncsi.txt\" }} }}");
            // HttpListener prefixes must end with a slash; the serving loop answers any path under
            // this one.
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            _ = Task.Run(ServeNcsiAsync);

            // Standard input is redirected only so it can be closed right after start, leaving the
            // service with none.
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = ServiceDirectory,
            };
            start.ArgumentList.Add("exec");
            start.ArgumentList.Add(Path.Combine(ServiceDirectory, "BrabeZa.SystemService.dll"));
            start.Environment[DiskAreaPaths.DataDirVariable] = dataDir;
            start.Environment["BRABEZA_ROUTE_TABLE"] = RouteTable;
            _process = Process.Start(start);
            _process.StandardInput.Close();
            // The two output streams raise their events on separate threads, so both handlers and
            // Output lock the same builder. The handlers are attached before the Begin calls so no
            // early line is lost.
            _process.OutputDataReceived += (_, e) => { lock (_output) { _output.AppendLine(e.Data); } };
            _process.ErrorDataReceived += (_, e) => { lock (_output) { _output.AppendLine(e.Data); } };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            // A throwing constructor returns no object to dispose, so the process and the folder
            // are cleaned up here before rethrowing.
            try
            {
                Client = Connect();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>What the connectivity-check endpoint answers: the expected body, another body, or (null) nothing:
        /// the endpoint stops listening.</summary>
        public string NcsiAnswer
        {
            get => _ncsiAnswer;
            // Null stops the listener, which ends the serving loop. A value given while stopped
            // restarts the listener with a new loop, and one given while listening only changes
            // the body.
            set
            {
                _ncsiAnswer = value;
                if (value == null && _listener.IsListening)
                {
                    _listener.Stop();
                }
                else if (value != null && !_listener.IsListening)
                {
                    _listener.Start();
                    _ = Task.Run(ServeNcsiAsync);
                }
            }
        }

        public Grpc.SystemService.SystemServiceClient Client { get; }

        /// <summary>The route table file the service reads (BRABEZA_ROUTE_TABLE).</summary>
        public string RouteTable => Path.Combine(_root, "route");

        public string Output
        {
            get { lock (_output) { return _output.ToString(); } }
        }

        /// <summary>
        /// From bin/&lt;Configuration&gt;/&lt;framework&gt; of the test project, the fifth parent
        /// is the repository root. For example,
        /// repo/tests/BrabeZa.SystemService.Tests/bin/Debug/net10.0 leads to
        /// repo/017_BrabeZaSystemService/bin/Debug/net10.0.
        /// </summary>
        private static string ServiceDirectory
        {
            get
            {
                // tests/BrabeZa.SystemService.Tests/bin/<Configuration>/net10.0 -> 017_BrabeZaSystemService/bin/<Configuration>/net10.0
                var testDirectory = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
                var configuration = testDirectory.Parent.Name;
                var repository = testDirectory.Parent.Parent.Parent.Parent.Parent.FullName;
                return Path.Combine(repository, "017_BrabeZaSystemService", "bin", configuration, testDirectory.Name);
            }
        }

        /// <summary>A channel with the client's TLS files but no access token.</summary>
        public global::Grpc.Core.Channel CreateChannelWithoutToken()
        {
            var diskIoService = new DiskIOService(NullLogger<DiskIOService>.Instance);
            var port = new JsonFileStorage<SystemServicePortConfiguration>(diskIoService,
                new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.SystemService.port.json")).Load().Port;
            return new global::Grpc.Core.Channel("127.0.0.1", port,
                new GrpcCredentialProvider(diskIoService).GetCredentials(ServiceType.SystemService));
        }

        /// <summary>
        /// Polls every 100 ms for up to 60 s. If the process exits or the time runs out first, the
        /// error carries everything the service printed. Only the System Service's port file is
        /// waited for, though the port helper is given all three.
        /// </summary>
        private Grpc.SystemService.SystemServiceClient Connect()
        {
            var diskIoService = new DiskIOService(NullLogger<DiskIOService>.Instance);
            var portHelper = new ServerPortHelper(
                new JsonFileStorage<AppServicePortConfiguration>(diskIoService, new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.AppService.port.json")),
                new JsonFileStorage<VpnServicePortConfiguration>(diskIoService, new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.VpnService.port.json")),
                new JsonFileStorage<SystemServicePortConfiguration>(diskIoService, new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.SystemService.port.json")));
            var portFile = new DiskFile(DiskArea.AllUsers, "Ports", "BrabeZa.SystemService.port.json");

            // The port file appears once the server has started.
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (!diskIoService.IsFileExists(portFile))
            {
                if (_process.HasExited || DateTime.UtcNow > deadline)
                {
                    throw new InvalidOperationException("The System Service did not start:\n" + Output);
                }

                Thread.Sleep(100);
            }

            var factory = new SystemServiceClientFactory(diskIoService, portHelper, new GrpcChannelFactory(),
                new GrpcCredentialProvider(diskIoService), NullLogger<Grpc.SystemService.SystemServiceClient>.Instance);
            return factory.GetClient();
        }

        /// <summary>
        /// Answers every request with the current body, whatever its path; a null body in the
        /// moment before Stop becomes an empty one. GetContextAsync throws once the listener stops,
        /// which ends the loop.
        /// </summary>
        private async Task ServeNcsiAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                var body = Encoding.ASCII.GetBytes(_ncsiAnswer ?? string.Empty);
                context.Response.ContentLength64 = body.Length;
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free port, which is released again for the
        /// listener and the parameters file.
        /// </summary>
        private static int FreePort()
        {
            var socket = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        /// <summary>
        /// Kills the whole process tree. The finally block still closes the listener and removes
        /// the root if Kill throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (!_process.HasExited)
                {
                    _process.Kill(true);
                }
            }
            finally
            {
                _listener.Close();
                Directory.Delete(_root, true);
            }
        }
    }

    /// <summary>
    /// xUnit creates one fixture for every class in this collection and runs their tests one after
    /// another. The tests need that, since they change the same route table and endpoint.
    /// </summary>
    [CollectionDefinition(nameof(SystemServiceCollection))]
    public class SystemServiceCollection : ICollectionFixture<SystemServiceFixture>
    {
    }
}
