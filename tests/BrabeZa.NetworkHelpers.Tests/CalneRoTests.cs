/*
 * Runs the CalneRo.exe command-line tool end to end inside a Machine. A Machine is given adapters,
 * can run tools such as netsh, exposes an Env and its resulting state as JSON, and is disposed at
 * the end of each test. Each test runs verbs, checks the exit code (0 for success, -1 for a
 * refused command), and then reads DNS servers, adapter flags, metrics or TCP globals back through
 * NameServer or State. The DNS tests span several Run calls, so whatever enforce saves for restore
 * travels through the dump file in TMPDIR.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace BrabeZa.NetworkHelpers.Tests
{
    public class CalneRoTests
    {
        /// <summary>
        /// Fixed adapter ids let the assertions pick out one adapter when they call NameServer.
        /// </summary>
        const string Ethernet = "{6B0C3F1E-0001-4A6B-9E55-0C2A1B7D0001}";
        const string WiFi = "{6B0C3F1E-0002-4A6B-9E55-0C2A1B7D0002}";
        const string Tap = "{6B0C3F1E-0003-4A6B-9E55-0C2A1B7D0003}";

        // The VPN adapter stands on this machine's loopback, so its live DNS can be read.
        static Machine ThreeAdapters()
        {
            var m = new Machine();
            // Adapters are listed in this order, so index 1 in State.Adapters is Ethernet and
            // index 3 is the TAP adapter; the TAP adapter alone has IPEnabled set to false.
            m.SetAdapters(
                new { SettingID = "lo", InterfaceIndex = 1, ServiceName = "RasAgileVpn", Description = "BrabeZa IKEv2", InterfaceAlias = "BrabeZa" },
                new { SettingID = Ethernet, InterfaceIndex = 7, ServiceName = "e1dexpress", Description = "Intel(R) Ethernet", InterfaceAlias = "Ethernet" },
                new { SettingID = WiFi, InterfaceIndex = 9, ServiceName = "Netwtw10", Description = "Intel(R) Wi-Fi 6", InterfaceAlias = "Wi-Fi" },
                new { SettingID = Tap, InterfaceIndex = 12, ServiceName = "tapbrabeza", Description = "TAP-BrabeZa Adapter", InterfaceAlias = "Local Area Connection", IPEnabled = false });
            // Only Ethernet (interface index 7) gets DNS servers, a static pair set through netsh,
            // while Wi-Fi has none; restore is expected to bring back exactly these.
            m.Tool("netsh", "interface", "ipv4", "set", "dnsservers", "name=7", "static", "address=8.8.8.8", "validate=no");
            m.Tool("netsh", "interface", "ipv4", "add", "dnsservers", "name=7", "address=8.8.4.4", "validate=no");
            return m;
        }

        [Fact]
        public void EnforceDns_then_RestoreDns_in_separate_runs_brings_the_DNS_back()
        {
            using (var m = ThreeAdapters())
            {
                Assert.Equal(0, m.Run("CalneRo.exe", "EnforceDNS", "--FromDevice", "lo").Code);
                Assert.Equal("0.0.0.0", m.NameServer(Ethernet));
                Assert.Equal("0.0.0.0", m.NameServer(WiFi));
                Assert.Null(m.NameServer("lo"));
                Assert.True(File.Exists(Path.Combine(m.Env["TMPDIR"], "BrabeZa.EngineUtils.DnsLeakGuard+DnsSettingsDump[]_dnsdump")));

                // A second enforce must keep the first dump, not save 0.0.0.0 as the original.
                Assert.Equal(0, m.Run("CalneRo.exe", "enforcedns", "--FromDevice", "BrabeZa IKEv2", "--Servers", "1.1.1.1").Code);

                Assert.Equal(0, m.Run("CalneRo.exe", "RestoreDNS").Code);
                Assert.Equal("8.8.8.8,8.8.4.4", m.NameServer(Ethernet));
                Assert.Equal("", m.NameServer(WiFi));
                // After a restore the dump file holds the JSON text null, so a later restore has
                // nothing left to apply.
                Assert.Equal("null", File.ReadAllText(Path.Combine(m.Env["TMPDIR"], "BrabeZa.EngineUtils.DnsLeakGuard+DnsSettingsDump[]_dnsdump")));
                // At least one flush per run is expected: two enforces and one restore.
                Assert.True((int)m.State.DnsCacheFlushes >= 3);
            }
        }

        [Fact]
        public void RestoreDns_keeps_the_dump_of_an_adapter_disabled_at_restore_time_until_it_is_back()
        {
            using (var m = ThreeAdapters())
            {
                Assert.Equal(0, m.Run("CalneRo.exe", "EnforceDNS", "--FromDevice", "lo").Code);
                var state = m.State;
                // Ethernet is disabled and the state is written back, so the next separate run
                // sees it as disabled.
                state.Adapters[1].NetEnabled = false;
                m.WriteState("adapters.json", state);

                Assert.Equal(0, m.Run("CalneRo.exe", "RestoreDNS").Code);
                Assert.Equal("0.0.0.0", m.NameServer(Ethernet));

                state.Adapters[1].NetEnabled = true;
                m.WriteState("adapters.json", state);
                Assert.Equal(0, m.Run("CalneRo.exe", "RestoreDNS").Code);
                // Once the adapter is enabled again, a second restore brings back the original
                // pair.
                Assert.Equal("8.8.8.8,8.8.4.4", m.NameServer(Ethernet));
            }
        }

        [Fact]
        public void EnforceDns_by_an_alias_WMI_does_not_list_switches_every_IP_enabled_adapter()
        {
            using (var m = ThreeAdapters())
            {
                // "BrabeZa" is the VPN adapter's interface alias, not its id or description; the
                // asserts show every IP-enabled adapter switched, the VPN one included, and the
                // TAP adapter left alone.
                Assert.Equal(0, m.Run("CalneRo.exe", "EnforceDNS", "--FromDevice", "BrabeZa").Code);
                Assert.Equal("0.0.0.0", m.NameServer(Ethernet));
                Assert.Equal("0.0.0.0", m.NameServer("lo"));
                Assert.Null(m.NameServer(Tap));
            }
        }

        [Fact]
        public void EnforceDns_with_no_other_IP_enabled_adapter_fails()
        {
            using (var m = new Machine())
            {
                m.SetAdapters(new { SettingID = "lo", InterfaceIndex = 1, ServiceName = "tapbrabeza", Description = "TAP-BrabeZa Adapter" });
                // "1" is the interface index of the only adapter, so there is no other adapter to
                // enforce on and the run returns -1.
                Assert.Equal(-1, m.Run("CalneRo.exe", "EnforceDNS", "--FromDevice", "1").Code);
            }
        }

        [Theory]
        [InlineData("EnforceDNS")]
        [InlineData("Exit")]
        [InlineData("NoSuchVerb")]
        public void A_missing_required_option_or_an_unknown_verb_gives_minus_1(string verb)
        {
            using (var m = ThreeAdapters())
            {
                // EnforceDNS and Exit are run without any options, and NoSuchVerb is not a known
                // verb; all three must return -1.
                Assert.Equal(-1, m.Run("CalneRo.exe", verb).Code);
            }
        }

        [Fact]
        public void ListAdapters_prints_each_adapter_id_and_description()
        {
            using (var m = ThreeAdapters())
            {
                var r = m.Run("CalneRo.exe", "ListAdapters");
                Assert.Equal(0, r.Code);
                // The listing is a header followed by one "id: description" line per adapter, in
                // adapter order, with CRLF line endings.
                Assert.Contains("Adapters:\r\nlo: BrabeZa IKEv2\r\n" + Ethernet + ": Intel(R) Ethernet\r\n", r.Out);
            }
        }

        [Fact]
        public void Flush_flushes_the_DNS_resolver_cache()
        {
            using (var m = ThreeAdapters())
            {
                var r = m.Run("CalneRo.exe", "Flush");
                Assert.Equal(0, r.Code);
                // A fresh fixture starts with no flushes, so one Flush run leaves the count at
                // exactly 1.
                Assert.Equal(1, (int)m.State.DnsCacheFlushes);
            }
        }

        [Fact]
        public void SetMetric_prefers_tapbrabeza_over_tap0901()
        {
            using (var m = new Machine())
            {
                m.SetAdapters(
                    new { SettingID = "{A}", InterfaceIndex = 12, ServiceName = "tapbrabeza", Description = "TAP-BrabeZa" },
                    new { SettingID = "{B}", InterfaceIndex = 13, ServiceName = "tap0901", Description = "TAP-Windows Adapter V9" },
                    new { SettingID = "{C}", InterfaceIndex = 7, ServiceName = "e1dexpress", Description = "Ethernet" });
                Assert.Equal(0, m.Run("CalneRo.exe", "SetMetric").Code);
                var adapters = ((Newtonsoft.Json.Linq.JArray)m.State.Adapters).Select(a => (int?)a["Metric"]).ToArray();
                // tapbrabeza gets metric 5 and tap0901 gets 6, while the Ethernet adapter gets no
                // Metric and reads as null.
                Assert.Equal(new int?[] { 5, 6, null }, adapters);
            }
        }

        [Fact]
        public void DisableAdapter_and_EnableAdapter_toggle_the_TAP_adapter()
        {
            using (var m = ThreeAdapters())
            {
                Assert.Equal(0, m.Run("CalneRo.exe", "DisableAdapter").Code);
                Assert.False((bool)m.State.Adapters[3].NetEnabled);
                // Only the TAP adapter at index 3 is disabled; Ethernet stays enabled.
                Assert.True((bool)m.State.Adapters[1].NetEnabled);
                Assert.Equal(0, m.Run("CalneRo.exe", "EnableAdapter").Code);
                Assert.True((bool)m.State.Adapters[3].NetEnabled);
            }
        }

        [Fact]
        public void OptimizeNetwork_and_DeOptimizeNetwork_set_the_TCP_globals()
        {
            using (var m = ThreeAdapters())
            {
                // Heuristics start enabled, so the later disabled reading must come from
                // OptimizeNetwork.
                m.Tool("netsh", "int", "tcp", "set", "heuristics", "enabled");
                Assert.Equal(0, m.Run("CalneRo.exe", "OptimizeNetwork").Code);
                Assert.Equal("normal", (string)m.State.TcpGlobal.autotuninglevel);
                Assert.Equal("disabled", (string)m.State.TcpGlobal.heuristics);

                // Only Windows 7 and 8 (OS version 6.1, 6.2; here the kernel's) get heuristics back.
                var v = System.Environment.OSVersion.Version;
                var expected = v.Major == 6 && (v.Minor == 1 || v.Minor == 2) ? "enabled" : "disabled";
                // Heuristics are set to the opposite of the expected value, so DeOptimizeNetwork
                // has to change them; on version 10.0 the expected value is disabled, so they
                // start enabled.
                m.Tool("netsh", "int", "tcp", "set", "heuristics", expected == "enabled" ? "disabled" : "enabled");
                Assert.Equal(0, m.Run("CalneRo.exe", "DeOptimizeNetwork").Code);
                Assert.Equal(expected, (string)m.State.TcpGlobal.heuristics);
            }
        }

        [Fact]
        public void ClientVersion_and_Windows7SP1PatchInfo_answer()
        {
            using (var m = new Machine())
            {
                var version = m.Run("CalneRo.exe", "ClientVersion");
                Assert.Equal(0, version.Code);
                // The version output is three dot-separated numbers followed by a line break.
                Assert.Matches(@"^\d+\.\d+\.\d+\r?\n", version.Out);
                // No pcadm.dll here: the patch is absent.
                Assert.Equal(0, m.Run("CalneRo.exe", "Windows7SP1PatchInfo").Code);
            }
        }

        [Fact]
        public void ListWifiNetworks_prints_each_network_once()
        {
            using (var m = new Machine())
            {
                // "Cafe" is visible on both interfaces, which tests the de-duplication.
                m.WriteState("wifi.json", new
                {
                    Interfaces = new[]
                    {
                        new { Name = "wlan0", Connected = "Home", Networks = new[] { "Home", "Cafe" } },
                        new { Name = "wlan1", Connected = (string)null, Networks = new[] { "Cafe", "Library" } }
                    }
                });
                var r = m.Run("CalneRo.exe", "ListWifiNetworks");
                Assert.Equal(0, r.Code);
                // Networks come out as a JSON array in first-seen order, with each name appearing
                // once.
                Assert.Equal("[\"Home\",\"Cafe\",\"Library\"]", r.Out.Trim());
            }
        }
    }
}
