/*
 * Exercises HttpService against a local HttpListener and against a port with no listener. Each
 * test instance gets its own temp folder, which Dispose removes. xUnit makes a new instance per
 * test, so the folders are not shared.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.IO;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Http;
using Xunit;

namespace BrabeZa.Utils.Tests
{
    public class HttpServiceTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "BrabeZa.Utils.Tests", Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir))
            {
                Directory.Delete(_dir, true);
            }
        }

        /// <summary>
        /// Binds port 0 so the OS picks a free port, then releases it for the test. Nothing listens
        /// there afterwards unless the test starts a listener.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void GetRemoteHtml_FollowsARelativeRedirect()
        {
            var prefix = $"http://127.0.0.1:{FreePort()}/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                // Serves exactly two requests in order on a background task: a 302 to the relative
                // path /home, then the HTML page. The client must resolve /home against the
                // listener's address to reach the second request.
                var server = Task.Run(() =>
                {
                    var first = listener.GetContext();
                    first.Response.StatusCode = 302;
                    first.Response.RedirectLocation = "/home";
                    first.Response.Close();

                    var second = listener.GetContext();
                    var page = Encoding.UTF8.GetBytes("<html><head><title>home</title></head></html>");
                    second.Response.ContentType = "text/html; charset=utf-8";
                    second.Response.OutputStream.Write(page, 0, page.Length);
                    second.Response.Close();
                });

                var html = new HttpService(new HtmlDownloadService(), new DiskIOService()).GetRemoteHtml(prefix, 3, true, 0, false);

                Assert.Contains("<title>home</title>", html);
                // Passes only if the server task finished, meaning both requests arrived within 5
                // s.
                Assert.True(server.Wait(5000));
            }
        }

        [Fact]
        public void DownloadFile_ReportsFailure_WhenTheDownloadFails()
        {
            Directory.CreateDirectory(_dir);
            // A file already sits at the destination. The test asserts only on the returned value.
            File.WriteAllText(Path.Combine(_dir, "icon.ico"), "old");
            var destination = new DiskLocation(DiskArea.FullPath, _dir, "icon.ico");

            // Nothing listens on the freed port, so the connection fails. DownloadFile must return
            // false rather than throw.
            var downloaded = new HttpService(new HtmlDownloadService(), new DiskIOService())
                .DownloadFile($"http://127.0.0.1:{FreePort()}/favicon.ico", destination);

            Assert.False(downloaded);
        }
    }
}
