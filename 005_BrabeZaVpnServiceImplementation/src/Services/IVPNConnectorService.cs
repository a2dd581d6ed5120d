/*
 * Contract for the protocol-independent connector. It exposes state, log-line and action-completed
 * events, the current state, whether a process runs, connect, disconnect and the diagnostics log.
 */
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.Logging;
using System;

namespace BrabeZa.VpnService.Implementation.Services
{
    public interface IVPNConnectorService
    {
        event Action<ConnectionState> ConnectionStateChanged;
        event Action<LogMessage> NewLogLine;
        event Action<string> ServiceActionCompleted;

        ConnectionState State { get; }
        bool IsProcessRunning { get; }
        void Connect(ConnectRequest request);

        bool Disconnect();

        string GetDiagnosticsLog();
    }
}
