/*
 * Feeds single lines to the OpenVPN, Lightway and WireGuard output processors and records their
 * StateChanged and NewLogLine events. OpenVPN and Lightway read from a StreamReader built by
 * Reader, while WireGuard lines go straight into the driver logger callback. Each test expects at
 * most one state event per line and, where checked, exactly one log event.
 */
using System.Text;
using BrabeZa.VpnService.Implementation.Lightway;
using BrabeZa.VpnService.Implementation.Lightway.Data;
using BrabeZa.VpnService.Implementation.OpenVPN;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;
using BrabeZa.VpnService.Implementation.WireGuard;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using static BrabeZa.VpnService.Implementation.WireGuard.Native.Structs;

namespace BrabeZa.VpnService.Tests;

/// <summary>
/// The three protocols' output parsers: each known line gives its state, other lines give none.
/// </summary>
public class LogParserTests
{
    /// <summary>
    /// The plain "Completed" line maps to CONNECTED, while the same text followed by "With Errors"
    /// maps to DISCONNECTED. Progress lines give CONNECTING, failures and shutdown give
    /// DISCONNECTED, and an unrecognised line gives no state.
    /// </summary>
    [Theory]
    [InlineData("Sun Dec 13 11:00:00 2026 Initialization Sequence Completed", OpenVPNState.CONNECTED)]
    [InlineData("Sun Dec 13 11:00:00 2026 Initialization Sequence Completed With Errors", OpenVPNState.DISCONNECTED)]
    [InlineData("Sun Dec 13 11:00:00 2026 TCP connection established with [AF_INET]127.0.0.1:443", OpenVPNState.CONNECTING)]
    [InlineData("Sun Dec 13 11:00:00 2026 TLS: Initial packet from [AF_INET]127.0.0.1:1194, sid=1a2b3c4d", OpenVPNState.CONNECTING)]
    [InlineData("Sun Dec 13 11:00:00 2026 VERIFY OK: depth=0, CN=server", OpenVPNState.CONNECTING)]
    [InlineData("Sun Dec 13 11:00:00 2026 [server] Peer Connection Initiated with [AF_INET]127.0.0.1:1194", OpenVPNState.CONNECTING)]
    [InlineData("Sun Dec 13 11:00:00 2026 TUN/TAP device tap0 opened", OpenVPNState.CONNECTING)]
    [InlineData("Sun Dec 13 11:00:00 2026 TLS Error: TLS handshake failed", OpenVPNState.DISCONNECTED)]
    [InlineData("Sun Dec 13 11:00:00 2026 Inactivity timeout (--ping-restart), restarting", OpenVPNState.DISCONNECTED)]
    [InlineData("Sun Dec 13 11:00:00 2026 SIGTERM[hard,] received, process exiting", OpenVPNState.DISCONNECTED)]
    [InlineData("Sun Dec 13 11:00:00 2026 TCP: connect to [AF_INET]127.0.0.1:443 failed: Connection refused", OpenVPNState.DISCONNECTED)]
    [InlineData("Sun Dec 13 11:00:00 2026 OpenVPN 2.6.12 x86_64-pc-linux-gnu", null)]
    public void OpenVpnLineGivesItsState(string line, OpenVPNState? expected)
    {
        var processor = new OpenVPNStreamProcessor(NullLogger<OpenVPNStreamProcessor>.Instance);
        var states = new List<OpenVPNStateChange>();
        var messages = new List<OpenVPNLogMessage>();
        processor.StateChanged += states.Add;
        processor.NewLogLine += messages.Add;

        processor.Process(Reader(line));

        // SingleOrDefault gives null when no state was raised, which matches the null cases, and
        // it fails if more than one state was raised.
        Assert.Equal(expected, states.SingleOrDefault()?.NewState);
        // The message is the line minus its first 24 characters, the timestamp, so it keeps the
        // leading space.
        Assert.Equal(line.Substring(24), Assert.Single(messages).Message);
    }

    [Theory]
    [InlineData("HE_STATE_CONNECTING", "HE_SUCCESS", LightwayState.HE_STATE_CONNECTING, LightwayStateReason.HE_SUCCESS)]
    [InlineData("HE_STATE_ONLINE", "HE_SUCCESS", LightwayState.HE_STATE_ONLINE, LightwayStateReason.HE_SUCCESS)]
    [InlineData("HE_STATE_DISCONNECTED", "HE_ERR_ACCESS_DENIED", LightwayState.HE_STATE_DISCONNECTED, LightwayStateReason.ERROR)]
    public void LightwayStateLineGivesItsState(string state, string reason, LightwayState expected, LightwayStateReason expectedReason)
    {
        var processor = new LightwayStreamProcessor(NullLogger<LightwayStreamProcessor>.Instance);
        var states = new List<LightwayStateChange>();
        var messages = new List<LightwayLogMessage>();
        processor.StateChanged += states.Add;
        processor.NewLogLine += messages.Add;

        // Each line holds one JSON object, and a state_changed context carries the state and
        // reason names.
        processor.Process(Reader(
            $"{{\"time\":\"2026-12-13T11:00:00Z\",\"log_level\":\"info\",\"message\":\"m\",\"context\":{{\"event\":\"state_changed\",\"state\":\"{state}\",\"reason\":\"{reason}\"}}}}"));

        // State names map one to one, while an error reason such as HE_ERR_ACCESS_DENIED collapses
        // to ERROR.
        Assert.Equal(new LightwayStateChange(expected, expectedReason), Assert.Single(states));
        Assert.Equal("m", Assert.Single(messages).Message);
    }

    [Fact]
    public void LightwayStatisticsAndUnparsableLinesGiveNoState()
    {
        var processor = new LightwayStreamProcessor(NullLogger<LightwayStreamProcessor>.Instance);
        var states = new List<LightwayStateChange>();
        var messages = new List<LightwayLogMessage>();
        processor.StateChanged += states.Add;
        processor.NewLogLine += messages.Add;

        // A statistics object raises no state but gives a message with parsed traffic counters. A
        // non-JSON line is still passed on, with its text as the message.
        processor.Process(Reader(
            "{\"time\":\"2026-12-13T11:00:00Z\",\"message\":\"Traffic statistics\",\"traffic_stats\":{\"inside_received_success_bytes\":10}}",
            "not json"));

        Assert.Empty(states);
        Assert.Equal(10, messages[0].TrafficStatistics.InsideReceivedSuccessBytes);
        Assert.Equal("not json", messages[1].Message);
    }

    /// <summary>
    /// Keypair creation means connected, and interface down or a failed adapter connect means
    /// disconnecting. A handshake attempt changes nothing.
    /// </summary>
    [Theory]
    [InlineData("BrabeZa WireGuard Tunnel: Keypair 1 created for peer 1", WireGuardState.Connected)]
    [InlineData("BrabeZa WireGuard Tunnel: Interface down", WireGuardState.Disconnecting)]
    [InlineData("Failed to connect to adapter interface", WireGuardState.Disconnecting)]
    [InlineData("BrabeZa WireGuard Tunnel: Sending handshake initiation to peer 1 (127.0.0.1:51820)", null)]
    public void WireGuardDriverLineGivesItsState(string line, WireGuardState? expected)
    {
        // WireGuard lines arrive through the driver logger callback rather than through a stream.
        var processor = new WireGuardStreamProcessor(TestServices.LogCollector(), NullLogger<WireGuardStreamProcessor>.Instance, TestServices.Build);
        var states = new List<WireGuardState>();
        processor.StateChanged += states.Add;

        processor.WireGuardLoggerCallback(WIREGUARD_LOGGER_LEVEL.WIREGUARD_LOG_INFO, 0, line);

        // Casting to the nullable type lets SingleOrDefault yield null for lines that raise no
        // state.
        Assert.Equal(expected, states.Cast<WireGuardState?>().SingleOrDefault());
    }

    /// <summary>
    /// Joins the lines with newlines and ends with one, so even the last line is terminated.
    /// </summary>
    private static StreamReader Reader(params string[] lines) =>
        new(new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\n", lines) + "\n")));
}
