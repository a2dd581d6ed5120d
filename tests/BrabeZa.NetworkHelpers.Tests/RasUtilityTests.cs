/*
 * Runs RasUtility.exe end to end against a loopback TCP server that answers its dial. Each test
 * points the program at that server by setting BRABEZA_RAS_PORT on a Machine, then starts or runs
 * the program with command-line arguments and reads standard output line by line. The server
 * records each dial line it receives. It replies OK with an address or ERR with a code and
 * message, depending on the credentials. ReadUntil gathers output up to a marker line under a
 * timeout, and Routes reads the routes held in the Machine state, so the tests can check them
 * before and after the stop command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace BrabeZa.NetworkHelpers.Tests
{
    public class RasUtilityTests
    {
        /// <summary>
        /// The VPN server end of the DotRas stand-in's dial: answers "DIAL strategy user password psk"
        /// with "OK address" for the right credentials, else "ERR code message", and holds the link open.
        /// </summary>
        sealed class RasServer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system choose a free port, which Port reads back from LocalEndpoint
            /// once Start has run.
            /// </summary>
            readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Holds the dial lines in arrival order. The accept loop runs on a pool thread, so it
            /// adds to the list only under a lock on the list itself.
            /// </summary>
            public readonly List<string> Dials = new List<string>();
            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

            public RasServer()
            {
                _listener.Start();
                // Each accepted client is served once: one line is read and one reply is written.
                // The connection is then left open, so the link stays up while the program is
                // connected.
                Task.Run(() =>
                {
                    while (true)
                    {
                        var client = _listener.AcceptTcpClient();
                        var reader = new StreamReader(client.GetStream());
                        // AutoFlush pushes the reply out at once, because the stream is never
                        // closed.
                        var writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                        var dial = reader.ReadLine();
                        lock (Dials) Dials.Add(dial);
                        var f = dial.Split(' ');
                        writer.Write(f[2] == "alice" && f[3] == "s3cret" && f[4] == "psk1"
                            ? "OK 10.8.0.2\n"
                            : "ERR 691 Access was denied because the username and/or password was invalid on the domain.\n");
                    }
                });
            }

            /// <summary>
            /// Stopping the listener makes the blocked AcceptTcpClient throw, which ends the accept
            /// loop's task.
            /// </summary>
            public void Dispose() => _listener.Stop();
        }

        /// <summary>
        /// Reads standard output on a pool task, so that the blocking ReadLine can be bounded by
        /// the 30-second wait. It returns at the line equal to last or at end of stream. The
        /// returned list includes the marker, and later lines stay in the stream for the next read.
        /// On timeout the test fails with the lines read so far.
        /// </summary>
        static List<string> ReadUntil(System.Diagnostics.Process p, string last)
        {
            var lines = new List<string>();
            var read = Task.Run(() =>
            {
                string line;
                while ((line = p.StandardOutput.ReadLine()) != null)
                {
                    // Locked because the assertion message may join the list while the task is
                    // still adding to it.
                    lock (lines) lines.Add(line);
                    if (line == last) return;
                }
            });
            Assert.True(read.Wait(30000), "no '" + last + "' line: " + string.Join(" | ", lines));
            return lines;
        }

        static string[] Routes(Machine m) =>
            ((IEnumerable<dynamic>)m.State.Routes ?? new dynamic[0]).Select(r => $"{r.Destination} {r.Gateway} {r.Persistent}").ToArray();

        /// <summary>
        /// Each row is the expected error line followed by the arguments. For example, three
        /// arguments fail the 4–6 count check, "soon" fails the integer check and "-2" fails the
        /// lower bound of -1.
        /// </summary>
        [Theory]
        [InlineData("ERROR: Invalid parameters count, must be 4-6", "L2TP", "127.0.0.1", "alice")]
        [InlineData("ERROR: Invalid protocol parameter, must be SSTP, L2TP, PPTP or IKEV2", "OpenVPN", "127.0.0.1", "alice", "s3cret")]
        [InlineData("ERROR: Invalid address parameter, must be valid IP4 address", "PPTP", "vpn.example", "alice", "s3cret")]
        [InlineData("ERROR: Invalid timeout parameter, must be integer", "SSTP", "vpn.example", "alice", "s3cret", "psk1", "soon")]
        [InlineData("ERROR: Invalid timeout parameter, must be greater or equal -1", "IKEV2", "vpn.example", "alice", "s3cret", "psk1", "-2")]
        public void Bad_arguments_print_one_error_line_and_nothing_else(string error, params string[] args)
        {
            using (var m = new Machine())
            {
                var r = m.Run("RasUtility.exe", args);
                // Trimming drops the trailing newline, so equality proves the output is exactly
                // that one line.
                Assert.Equal(error, r.Out.Trim());
            }
        }

        [Fact]
        public void A_dial_that_connects_reports_its_states_and_STOP_hangs_up_and_removes_the_split_routes()
        {
            using (var server = new RasServer())
            using (var m = new Machine())
            {
                m.Env["BRABEZA_RAS_PORT"] = server.Port.ToString();
                // Turns split tunnelling on; the route assertions below depend on it.
                m.Env["BELVINEX_SPLITTUNNEL_ENABLED"] = "1";
                m.SetAdapters();
                // The arguments are protocol, address, user, password, key and timeout; lowercase
                // "l2tp" is accepted.
                var p = m.Start("RasUtility.exe", "l2tp", "127.0.0.1", "alice", "s3cret", "psk1", "0");
                var lines = ReadUntil(p, "CONNECTED");
                // Fixes the order of the first five lines: an empty AdapterId line, then
                // CONNECTING with steps 5, 10 and 15.
                Assert.Equal(new[] { "AdapterId=", "CONNECTING", "CONNECTING 5 OpenPort", "CONNECTING 10 PortOpened", "CONNECTING 15 ConnectDevice" }, lines.Take(5));
                Assert.Contains("CONNECTING 40 Authenticate", lines);
                // Exactly one dial reached the server, and L2TP went out as the L2tpOnly strategy.
                Assert.Equal("DIAL L2tpOnly alice s3cret psk1", server.Dials.Single());

                // The split routes go in after CONNECTED.
                for (var i = 0; i < 100 && Routes(m).Length < 2; i++)
                    Thread.Sleep(100);
                // Both routes use as gateway the address from the server's OK reply, and both are
                // persistent.
                Assert.Equal(new[] { "0.0.0.0 10.8.0.2 True", "128.0.0.0 10.8.0.2 True" }, Routes(m));

                // "stop" on standard input is the hang-up command.
                p.StandardInput.WriteLine("stop");
                var rest = ReadUntil(p, "DISCONNECTED");
                Assert.True(p.WaitForExit(30000));
                // Adds whatever was printed after DISCONNECTED, so that checks not tied to
                // position search the whole output.
                var all = lines.Concat(rest).Concat(p.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)).ToList();
                Assert.Contains("AdapterId=BrabeZa", all);
                Assert.Contains("CONNECTING 100 Connected", all);
                // DISCONNECTING must be followed directly by DISCONNECTED.
                Assert.Equal(new[] { "DISCONNECTING", "DISCONNECTED" }, all.SkipWhile(l => l != "DISCONNECTING").Take(2));
                Assert.Equal("DISCONNECTED", all.Last());
                // Hanging up has removed both split routes.
                Assert.Empty(Routes(m));
            }
        }

        [Fact]
        public void A_dial_the_server_refuses_reports_the_error_and_ends_disconnected()
        {
            using (var server = new RasServer())
            using (var m = new Machine())
            {
                m.Env["BRABEZA_RAS_PORT"] = server.Port.ToString();
                // With only four arguments there is no key and no timeout; the server then sees
                // "-" in the key field.
                var p = m.Start("RasUtility.exe", "SSTP", "localhost", "alice", "wrong");
                // Closing standard input means no stop is ever sent, so the program has to end by
                // itself after the refused dial.
                p.StandardInput.Close();
                // Reads to the end before waiting for exit, so a full output pipe cannot stall the
                // process.
                var output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(30000));
                // Splits on newlines and trims "\r", which also handles CRLF output.
                var lines = output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToList();
                Assert.Equal("DIAL SstpOnly alice wrong -", server.Dials.Single());
                Assert.Contains("CONNECTING 40 Authenticate", lines);
                Assert.Contains("ERROR: Error while VPN connection is established: Access was denied because the username and/or password was invalid on the domain.", lines);
                // The match is on whole lines, so the "CONNECTING ..." lines do not count as
                // "CONNECTED".
                Assert.DoesNotContain("CONNECTED", lines);
                Assert.Equal("DISCONNECTED", lines.Last());
            }
        }
    }
}
