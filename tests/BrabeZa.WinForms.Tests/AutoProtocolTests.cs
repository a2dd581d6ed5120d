using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using BrabeZa;
using DotRas;
using Xunit;

namespace BrabeZa.WinForms.Tests
{
    /// <summary>
    /// Auto mode walks the protocols in order, each with its number of attempts. The main form
    /// runs its own connect loop (PrimaryConnect); the OpenVPN attempts are ended through the
    /// proxy's automatic-protocol test mode, and the RAS dials fail at a closed local address, which the form's
    /// connection watcher reports.
    /// </summary>
    public class AutoProtocolTests
    {
        private static readonly BindingFlags Any = FormSetup.Any;

        private static Server S(ServerProtocol protocol)
        {
            return new Server { protocol = protocol, ip = "127.0.0.99", dns_name = "127.0.0.99", port = "1194", ipsec_preshared_secret = "psk", Value = "client" };
        }

        [Fact]
        public void AutoModeTriesUdpTcpThenL2tpSstpAndPptp()
        {
            AppUtils.SetApiUrl("http://127.0.0.1:9/");
            var cluster = new ServerCluster
            {
                name = "Germany", icon_id = "de",
                server = new[] { S(ServerProtocol.udp), S(ServerProtocol.udp), S(ServerProtocol.udp), S(ServerProtocol.tcp), S(ServerProtocol.tcp), S(ServerProtocol.tcp),
                                 S(ServerProtocol.pptp_l2tp_ipsec), S(ServerProtocol.sstp) }
            };
            var attempts = new List<string>();
            FormSetup.WithOwnSettings(() =>
            {
                using (var form = new MainForm(EUnitsTestMode.AutomaticProtocolSstp))
                {
                    Func<string, object> get = name => typeof(MainForm).GetField(name, Any).GetValue(form);
                    FormSetup.UseCluster(form, cluster, autoProtocol: true);

                    var semaphore = (EventWaitHandle)get("_connectionSemaphore");
                    var proxy = (OvpnProxy)get("_ovpnProxy");
                    proxy.SetTestMode(EUnitsTestMode.AutomaticProtocolSstp);
                    proxy.ProxyEvent += (s, e) =>
                    {
                        attempts.Add(get("_vpnProtocol").ToString());
                        semaphore.Set();
                    };
                    var dialer = (RasDialer)get("rasDialer");
                    // The form's own watcher of RAS connections ends each failed dial.
                    dialer.DialCompleted += (s, e) => attempts.Add(((RasPhoneBook)get("phoneBook")).Entries.Single().VpnStrategy.ToString());

                    var worker = new Thread(() => typeof(MainForm).GetMethod("PrimaryConnect", Any).Invoke(form, null));
                    worker.Start();
                    Assert.True(worker.Join(30000), "the connect loop did not end");
                }
            });

            Assert.Equal(new[] { "udp", "udp", "udp", "tcp", "tcp", "tcp", "L2tpOnly", "SstpOnly", "PptpOnly" }, attempts);
        }
    }
}
