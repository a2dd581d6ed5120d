/*
 * Contract for the connect and disconnect logic behind the gRPC layer, with change notification
 * and the last state.
 */
using BrabeZa.VpnService.Grpc;
using System;

namespace BrabeZa.VpnService.Implementation
{
    public interface IVpnServiceHandler
    {
        event Action<ConnectionState> ConnectionStateChanged;

        ConnectionState LastStateChange { get; }

        string Connect(ConnectRequest request);

        string Disconnect();
    }
}
