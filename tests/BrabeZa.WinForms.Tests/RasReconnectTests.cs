/*
 * Tests that a dropped SSTP session is followed by a full run of redials. The test drives
 * MainForm's private connect worker through reflection against a loopback TCP listener, which
 * stands in for the RAS server. The listener accepts exactly one session, answers it once and then
 * stops listening, so every later dial fails. Each dial outcome is recorded in order from
 * DialCompleted. The final check expects one success followed by ten failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using BrabeZa;
using DotRas;
using Xunit;

namespace BrabeZa.WinForms.Tests
{
    /// <summary>
    /// The form's connect worker (PrimaryConnect, then ReconnectAfterDisconnect) over an SSTP
    /// session that the RAS server drops; the server is gone by then, so every redial fails.
    /// </summary>
    public class RasReconnectTests
    {
        /// <summary>
        /// Binding flags shared with FormSetup, used to reach MainForm's private fields and methods
        /// by name.
        /// </summary>
        private static readonly BindingFlags Any = FormSetup.Any;

        [Fact]
        public void FailedRedialsAfterADroppedSessionGoOnToTheLastAttempt()
        {
            AppUtils.SetApiUrl("http://127.0.0.1:9/");
            var rasServer = new TcpListener(IPAddress.Loopback, 0);
            rasServer.Start();
            var rasPort = Environment.GetEnvironmentVariable("BRABEZA_RAS_PORT");
            // The previous value was saved on the line above so the finally block can restore it.
            // Port 0 let the OS choose a free port, which is read back here.
            Environment.SetEnvironmentVariable("BRABEZA_RAS_PORT", ((IPEndPoint)rasServer.LocalEndpoint).Port.ToString());
            var server = new Server { protocol = ServerProtocol.sstp, ip = "127.0.0.1", dns_name = "127.0.0.1", port = "443" };
            var cluster = new ServerCluster { name = "Germany", icon_id = "de", server = new[] { server } };
            var dials = new List<bool>();
            var connected = new ManualResetEvent(false);
            try
            {
                FormSetup.WithOwnSettings(() =>
                {
                    using (var form = new MainForm())
                    {
                        // These two helpers look each field up by name on every call and throw if
                        // the name is not found.
                        Func<string, object> get = name => typeof(MainForm).GetField(name, Any).GetValue(form);
                        Action<string, object> set = (name, value) => typeof(MainForm).GetField(name, Any).SetValue(form, value);
                        typeof(MainForm).GetMethod("LoadViews", Any).Invoke(form, null);
                        FormSetup.UseCluster(form, cluster, autoProtocol: false);
                        set("_vpnProtocol", ServerProtocol.sstp);
                        // No cluster list was loaded, which sets the heartbeat period.
                        ((System.Timers.Timer)get("_heartBeat")).Interval = 3600000;
                        ((RasDialer)get("rasDialer")).DialCompleted += (s, e) =>
                        {
                            // Outcomes arrive from the dialer's side while the test thread waits,
                            // so the list is locked. The order of the entries is what the final
                            // assertion checks.
                            lock (dials) dials.Add(e.Connected);
                            if (e.Connected) connected.Set();
                        };

                        var worker = new Thread(() =>
                        {
                            // PrimaryConnect must finish before ReconnectAfterDisconnect starts,
                            // so the reconnect loop only begins once the first session has ended.
                            typeof(MainForm).GetMethod("PrimaryConnect", Any).Invoke(form, null);
                            typeof(MainForm).GetMethod("ReconnectAfterDisconnect", Any).Invoke(form, null);
                        }) { IsBackground = true };
                        worker.Start();
                        // Blocks until the first dial reaches the listener. Leaving this block
                        // disposes the client, which closes the connection and acts as the
                        // server's drop.
                        using (var session = rasServer.AcceptTcpClient())
                        {
                            // Stopping right after the only accept means every redial finds
                            // nothing listening.
                            rasServer.Stop();
                            var stream = session.GetStream();
                            // The dialer's first line is read and discarded before the reply is
                            // sent.
                            new StreamReader(stream).ReadLine();
                            var ok = System.Text.Encoding.ASCII.GetBytes("OK 10.9.0.5\n");
                            stream.Write(ok, 0, ok.Length);
                            Assert.True(connected.WaitOne(10000), "the session did not connect");
                        }

                        // A loop that stopped at its first failed redial would leave fewer entries
                        // in the list, so the count checked below matters as much as this join.
                        Assert.True(worker.Join(60000), "the reconnect loop stopped at a failed redial");
                    }
                });
            }
            finally
            {
                // This runs even if the accept never happened. Setting the variable back to null
                // removes it when it was unset before.
                rasServer.Stop();
                Environment.SetEnvironmentVariable("BRABEZA_RAS_PORT", rasPort);
            }

            Assert.Equal(new[] { true }.Concat(Enumerable.Repeat(false, 10)), dials);
        }
    }
}
