using System.ComponentModel;
using System.Reflection;
using BrabeZa;
using Xunit;

namespace BrabeZa.WinForms.Tests
{
    public class SpeedTestTests
    {
        private static readonly BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Latency is the mean of the biggest tight group of round-trip times; outliers drop out.
        /// </summary>
        [Fact]
        public void LatencyIsTheMeanOfTheBiggestCluster()
        {
            var method = typeof(VpnCluster).GetMethod("GetAverageValueCorrected", Any);

            var latency = (double)method.Invoke(null, new object[] { new double[] { 40, 41, 42, 40, 41, 42, 300, 90, 95 } });

            // K-means starts from random centres, so the tight group may come out split (40-41 and
            // 42); either way the 90, 95 and 300 ms outliers stay out.
            Assert.InRange(latency, 40, 42);
        }

        private static VpnCluster Cluster(int latency, params double[] speeds)
        {
            var servers = new Server[speeds.Length];
            for (int i = 0; i < speeds.Length; i++)
                servers[i] = new Server { protocol = ServerProtocol.udp, ip = "127.0.0." + (90 + i) };
            var cluster = new VpnCluster(new ServerCluster { name = "X", server = servers }, 0, null) { Latency = latency };
            var vpnServers = (VpnServer[])typeof(VpnCluster).GetField("_servers", Any).GetValue(cluster);
            for (int i = 0; i < speeds.Length; i++)
                typeof(VpnServer).GetProperty("DownloadSpeed").SetValue(vpnServers[i], speeds[i]);
            // Nothing listens on port 80 of these addresses, so the download fails and keeps the speeds set here.
            cluster.MeasureDowloadSpeed(new BackgroundWorker { WorkerReportsProgress = true }, 0);
            return cluster;
        }

        [Fact]
        public void SpeedIndexIsSpeedPerLatencyTimes5000()
        {
            var cluster = Cluster(40, 8, VpnCluster.DoubleUndefined, VpnCluster.DoubleCanceled);

            // Only real speeds are averaged: the undefined and canceled servers are skipped.
            Assert.Equal(8, cluster.DownloadSpeed, 6);
            Assert.Equal(1000, cluster.SpeedIndex, 6);
        }

        [Fact]
        public void NoSpeedIndexWithoutLatency()
        {
            var cluster = Cluster(0, 8);

            Assert.Equal(VpnCluster.DoubleFailed, cluster.SpeedIndex);
        }
    }
}
