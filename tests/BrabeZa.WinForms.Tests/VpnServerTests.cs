using System.ComponentModel;
using Amib.Threading;
using BrabeZa;
using Xunit;

namespace BrabeZa.WinForms.Tests
{
    public class VpnServerTests
    {
        /// <summary>
        /// A server listed by name only has no address to ping, so each ping throws; the latency
        /// pass still completes, with the location failed.
        /// </summary>
        [Fact]
        public void LatencyPassCompletesWhenEveryPingThrows()
        {
            var cluster = new VpnCluster(new ServerCluster { name = "X", server = new[] { new Server { protocol = ServerProtocol.udp, dns_name = "de.example" } } }, 0, null);
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            var lastProgress = 0;
            worker.ProgressChanged += (s, e) => lastProgress = e.ProgressPercentage;

            using (var pool = new SmartThreadPool(1000, 5))
            {
                cluster.AddCollectLatencyProcsToThreadPool(pool, worker);
                pool.Start();
                pool.WaitForIdle();
            }

            Assert.Equal(100, lastProgress);
            Assert.Equal(VpnCluster.IntFailed, cluster.Latency);
        }
    }
}
