/*
 * Feeds OpenVPN log lines to OvpnOutputParser and checks the events it raises. It then feeds
 * OpenVPN and RAS text to the progress notifiers and checks the percentages. Parse collects events
 * in the order they are raised.
 */
using System.Collections.Generic;
using System.Linq;
using BrabeZa;
using Xunit;

namespace BrabeZa.WinForms.Tests
{
    public class OvpnOutputTests
    {
        private static List<OvpnEventArgs> Parse(params string[] lines)
        {
            var events = new List<OvpnEventArgs>();
            var parser = new OvpnOutputParser();
            parser.EventReceived += (s, e) => events.Add(e);
            // Each string is one call; a string may hold several lines joined by \n.
            foreach (var line in lines) parser.ParseOutputData(line);
            return events;
        }

        [Fact]
        public void ConnectLogGivesDnsListAndConnected()
        {
            // Four lines give three events, in order; the DNS event's Data joins both dhcp-option
            // DNS addresses with a comma.
            var events = Parse(
                "Sun Dec 13 11:19:36 2026 PUSH: Received control message: 'PUSH_REPLY,route-gateway 10.8.0.1,dhcp-option DNS 10.8.0.1,dhcp-option DNS 10.8.0.2,ifconfig 10.8.0.5 255.255.255.0'",
                "Sun Dec 13 11:19:36 2026 Notified TAP-Win32 driver to set a DHCP IP/netmask of 10.8.0.5/255.255.255.0 on interface {X}",
                "Sun Dec 13 11:19:36 2026 TEST ROUTES: 2/2 succeeded len=2 ret=1 a=0 u/d=up",
                "Sun Dec 13 11:19:36 2026 Initialization Sequence Completed");

            Assert.Equal(new[] { EOvpnEventType.DnsListObtained, EOvpnEventType.AddressAssigned, EOvpnEventType.Connected },
                events.Select(e => e.Type).ToArray());
            Assert.Equal("10.8.0.1,10.8.0.2", events[0].Data);
            Assert.Equal("10.8.0.5", events[1].Data);
        }

        [Theory]
        [InlineData("AUTH: Received AUTH_FAILED control message", EOvpnEventType.AuthFailed)]
        [InlineData("TCP: connect to 127.0.0.4:1194 failed, will try again in 5 seconds: Connection refused (WSAECONNREFUSED)", EOvpnEventType.ConnectFailed)]
        [InlineData("There are no TAP-Win32 adapters on this system.", EOvpnEventType.NoTapDriver)]
        [InlineData("All TAP-Win32 adapters on this system are currently in use.", EOvpnEventType.TapDeviceInUse)]
        [InlineData("TEST ROUTES: 0/0 succeeded len=0 ret=0 a=0 u/d=down", EOvpnEventType.TestRoutesFails)]
        [InlineData("Connection reset, restarting [0]", EOvpnEventType.ConnectionReset)]
        [InlineData("C:\\WINDOWS\\system32\\route.exe DELETE 0.0.0.0 MASK 128.0.0.0 10.8.0.1", EOvpnEventType.Disconnected)]
        public void FailureAndStopLinesAreRecognised(string line, EOvpnEventType expected)
        {
            // The same timestamp prefix as in real log lines comes before each message.
            var events = Parse("Sun Dec 13 11:19:36 2026 " + line);

            Assert.Single(events);
            Assert.Equal(expected, events[0].Type);
            // Each of these lines ends the block on its own.
            Assert.True(events[0].LastEvent);
        }

        [Fact]
        public void LastEventEndsTheBlock()
        {
            // No timestamp here. After AuthFailed, which is marked last, the completion line in
            // the same string raises nothing.
            var events = Parse("AUTH: Received AUTH_FAILED control message\nInitialization Sequence Completed");

            Assert.Equal(new[] { EOvpnEventType.AuthFailed }, events.Select(e => e.Type).ToArray());
        }

        [Fact]
        public void OpenVpnProgress()
        {
            var progress = new List<int>();
            var notifier = new OvpnProgressNotifier();
            notifier.ProgressUpdated += (s, e) => progress.Add(e.Percent);
            // From a single call, the initial packet line gives 50 and the completion line gives
            // 100.
            notifier.ParseOutputData("TLS: Initial packet from 127.0.0.2:1194, sid=1 2\nInitialization Sequence Completed");

            Assert.Equal(new[] { 50, 100 }, progress.ToArray());
        }

        /// <summary>
        /// A state whose name contains an earlier key's name must get its own value.
        /// </summary>
        [Theory]
        [InlineData("AllDevicesConnected", 25)]
        [InlineData("Authenticated", 90)]
        public void RasStateProgress(string state, int percent)
        {
            var progress = new List<int>();
            var notifier = new L2TPProgressNotifier();
            notifier.ProgressUpdated += (s, e) => progress.Add(e.Percent);
            notifier.ParseOutputData(state);

            // Exactly one value each: AllDevicesConnected gives 25 and Authenticated gives 90,
            // with no second report.
            Assert.Equal(new[] { percent }, progress.ToArray());
        }
    }
}
