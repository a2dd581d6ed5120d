/*
 * Serves one gzip-compressed reply to a POST from a local HttpListener and checks that HttpUtil
 * reads the body back as the plain text.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrabeZa;
using Xunit;

namespace BrabeZa.WinForms.Tests
{
    public class HttpUtilTests
    {
        /// <summary>
        /// The request asks for gzip, so a server may send the reply compressed; the body read
        /// back is the plain text.
        /// </summary>
        [Fact]
        public void PostReplySentCompressedIsReadAsText()
        {
            const string reply = "<activation><status>ACTIVATED</status></activation>";
            // Port 0 lets the system pick a free port; the probe is stopped so HttpListener can
            // take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener prefixes must end with a slash, as this one does.
            var url = "http://127.0.0.1:" + port + "/activate/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                // A background thread answers exactly one request and does not keep the process
                // alive if none comes.
                var server = new Thread(() =>
                {
                    var context = listener.GetContext();
                    var compressed = new MemoryStream();
                    // Disposing the GZipStream writes the gzip footer; MemoryStream.ToArray still
                    // works after the stream is closed.
                    using (var gzip = new GZipStream(compressed, CompressionMode.Compress))
                    {
                        var bytes = Encoding.UTF8.GetBytes(reply);
                        gzip.Write(bytes, 0, bytes.Length);
                    }
                    var body = compressed.ToArray();
                    context.Response.AddHeader("Content-Encoding", "gzip");
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }) { IsBackground = true };
                server.Start();

                var httpUtil = new HttpUtil(url);
                httpUtil.AddParameter("activation_code", "code-1");
                // Waits up to 10000 ms for the reply; the POST carries the activation_code
                // parameter.
                using (var response = httpUtil.ExecutePost(10000))
                {
                    Assert.Equal(reply, HttpUtil.GetResponseBody(response));
                }
            }
        }
    }
}
