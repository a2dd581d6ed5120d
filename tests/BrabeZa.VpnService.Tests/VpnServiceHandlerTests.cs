/*
 * Checks that when a protocol service throws, Connect answers with an error string and the handler
 * stays ready, so the next Connect reaches the service again. One local class serves as the
 * Lightway, OpenVPN and WireGuard service. It counts Connect calls and throws while its flag is
 * set.
 */
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation;
using BrabeZa.VpnService.Implementation.Logging;
using BrabeZa.VpnService.Implementation.Services;
using BrabeZa.VpnService.Implementation.WireGuard;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BrabeZa.VpnService.Tests;

/// <summary>
/// The handler that routes Connect to one protocol service at a time.
/// </summary>
public class VpnServiceHandlerTests
{
    [Fact]
    public void ConnectIsTakenAgainAfterTheProtocolServiceThrew()
    {
        var service = new ProtocolService { Throws = true };
        // The same object is passed for all three protocol services, so whichever one the handler
        // picks, Connects counts the call.
        var handler = new VpnServiceHandler(service, service, service, NullLogger<VpnServiceHandler>.Instance);
        var request = new ConnectRequest { Endpoint = new VpnEndpoint { Protocol = VpnProtocol.LightwayUdp } };

        Assert.StartsWith("Error connecting to protocol", handler.Connect(request));

        service.Throws = false;
        Assert.Equal("", handler.Connect(request));
        // Two calls are counted: the first, which threw, and the second, which the handler took
        // after it.
        Assert.Equal(2, service.Connects);
    }

    private sealed class ProtocolService : ILightwayService, IOpenVPNService, IWireGuardService
    {
        public bool Throws;
        public int Connects;

        /// <summary>
        /// Empty accessors drop every subscription, so the handler never hears of a state change,
        /// log line or completed action.
        /// </summary>
        public event Action<ConnectionState> ConnectionStateChanged { add { } remove { } }
        public event Action<LogMessage> NewLogLine { add { } remove { } }
        public event Action<string> ServiceActionCompleted { add { } remove { } }

        public ConnectionState State { get; } = new() { Status = ConnectionState.Types.Status.Disconnected };
        public bool IsProcessRunning => false;

        public void Connect(ConnectRequest request)
        {
            Connects++;
            if (Throws)
            {
                throw new InvalidOperationException("the process failed to start");
            }
        }

        public bool Disconnect() => true;
        public string GetDiagnosticsLog() => "";
        public void Dispose() { }
    }
}
