/*
 * Writes a cluster list XML to elc.dat through the same crypto stream ConfigManager reads. It then
 * starts a ConfigManager on that folder and waits for its ClusterListChangedEvent before checking
 * what it parsed. Each test gets a fresh temp folder, deleted with its contents on Dispose. One
 * test checks clusters, servers, the recommended list, best location, heartbeat, DNS and
 * subscription; the other checks a reply with an error and no subscription.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BrabeZa;
using Xunit;

namespace BrabeZa.WinForms.Tests
{
    /// <summary>
    /// The saved cluster list (elc.dat, encrypted as ConfigManager keeps it) is parsed into
    /// clusters on start.
    /// </summary>
    public class ConfigManagerTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance, and xUnit makes one instance per test, so tests never share a
        /// folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "bz-config-" + Guid.NewGuid().ToString("N"));

        public ConfigManagerTests()
        {
            Directory.CreateDirectory(_dir);
            // Any download the manager starts goes to a closed local port.
            AppUtils.SetApiUrl("http://127.0.0.1:9/");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Germany (sort_order 5) comes before USA (sort_order 1) in the document. The recommended
        /// list names USA with its own sort_order 9, an unknown Nowhere, and Germany without a
        /// sort_order.
        /// </summary>
        internal const string ClusterListXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<cluster_list>
  <subscription><username>u1</username><password>p1</password><status>ACTIVE</status><referral_dashboard_url>http://127.0.0.1:9/refer</referral_dashboard_url></subscription>
  <file_id>f-1</file_id>
  <cluster name=""Germany"" icon_id=""de"" sort_order=""5"">
    <server protocol=""udp"" ip=""127.0.0.99"" port=""1194"" dns_name=""de.example"">client
proto udp</server>
    <server protocol=""pptp_l2tp_ipsec"" ip=""127.0.0.99"" dns_name=""de.example"" ipsec_preshared_secret=""psk"" />
  </cluster>
  <cluster name=""USA"" icon_id=""us"" sort_order=""1"">
    <server protocol=""tcp"" ip=""127.0.0.98"" port=""443"" />
  </cluster>
  <recommended_clusters><cluster sort_order=""9"">USA</cluster><cluster>Nowhere</cluster><cluster>Germany</cluster></recommended_clusters>
  <best_location>Germany</best_location>
  <conn_requests><connection_request_server_url>http://127.0.0.1:9/conn/</connection_request_server_url><heart_beat_period_seconds>45</heart_beat_period_seconds></conn_requests>
  <website_url>http://127.0.0.1:9/</website_url>
  <smartdns>127.0.0.53</smartdns>
</cluster_list>";

        private ConfigManager Load(string xml)
        {
            var file = Path.Combine(_dir, "elc.dat");
            using (var fs = new FileStream(file, FileMode.Create))
            using (var crypto = CryptoUtils.GetCryptoOutputStream(fs))
            {
                var bytes = Encoding.UTF8.GetBytes(xml);
                crypto.Write(bytes, 0, bytes.Length);
                // Writes the final padded block before the streams close, so the file decrypts in
                // full.
                crypto.FlushFinalBlock();
            }
            // Newer than the program, so the saved list is used and no download is asked for.
            File.SetLastWriteTime(file, DateTime.Now.AddMinutes(5));

            var manager = new ConfigManager(_dir);
            var loaded = new ManualResetEvent(false);
            // Subscribed before Start, so a list loaded at once still sets the event.
            manager.ClusterListChangedEvent += (s, e) => loaded.Set();
            manager.Start();
            // Waits up to 10 seconds; Stop follows, so the returned manager holds only what it
            // parsed from the file.
            Assert.True(loaded.WaitOne(10000), "the cluster list was not loaded");
            manager.Stop();
            return manager;
        }

        [Fact]
        public void SavedListIsParsedIntoClusters()
        {
            var manager = Load(ClusterListXml);

            // Clusters come in document order, not by sort_order.
            Assert.Equal(new[] { "Germany", "USA" }, manager.Clusters.Select(c => c.name).ToArray());
            var germany = manager.Clusters[0];
            Assert.Equal(new[] { ServerProtocol.udp, ServerProtocol.pptp_l2tp_ipsec }, germany.server.Select(s => s.protocol).ToArray());
            Assert.Equal("client\nproto udp", germany.server[0].Value);
            Assert.Equal("psk", germany.server[1].ipsec_preshared_secret);
            Assert.True(germany.IsProtocolSupports(ServerProtocol.pptp_l2tp_ipsec));
            // Only USA has a tcp server, so Germany does not support tcp.
            Assert.False(germany.IsProtocolSupports(ServerProtocol.tcp));

            // Recommended: unknown names dropped, an explicit sort_order wins over the cluster's.
            Assert.Equal(new[] { "USA:9", "Germany:5" }, manager.RecommendedClusters.Select(c => c.name + ":" + c.sort_order).ToArray());
            // The same object, not an equal copy: best_location resolves to the instance already
            // in Clusters.
            Assert.Same(germany, manager.BestLocation);
            Assert.Equal(45, manager.HeartbeatPeriod);
            Assert.Equal("http://127.0.0.1:9/conn/", manager.ConnectionRequestServerUrl);
            Assert.Equal(new[] { "127.0.0.53" }, manager.SmartDnsAddresses);
            Assert.Equal("u1", manager.Subscription.username);
            Assert.False(manager.PermissionDenied);
        }

        /// <summary>
        /// The fraud reply carries no subscription; it must still reach the listeners.
        /// </summary>
        [Fact]
        public void FraudReplyWithoutSubscriptionIsReported()
        {
            // Error code 501, with no cluster and no subscription element.
            var manager = Load(@"<cluster_list><file_id>f-2</file_id><website_url>http://127.0.0.1:9/</website_url><error>permission denied</error><error_code>501</error_code></cluster_list>");

            Assert.True(manager.PermissionDenied);
            // Empty, not null, when the reply has no cluster.
            Assert.Empty(manager.Clusters);
            Assert.Null(manager.Subscription);
        }
    }
}
