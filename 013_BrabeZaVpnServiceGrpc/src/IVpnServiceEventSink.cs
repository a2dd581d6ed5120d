/*
 * Exposes three events (connection state replies, diagnostics replies and a bool for service
 * availability) and a Start method.
 */
using System;

namespace BrabeZa.VpnService.Grpc
{
    public interface IVpnServiceEventSink
    {
        event Action<ConnectionStateReply> VpnConnectionStateChanged;
        event Action<DiagnosticsReply> NewDiagnosticsMessage;
        event Action<bool> ServiceAvailableChanged;

        void Start();
    }
}
