/*
 * Send takes a message, with sendToUi defaulting to true. GetDiagnostics answers a request, and
 * NewDiagnosticMessage pushes DiagnosticsReply values.
 */
using System;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Services
{
    public interface IVpnDiagnosticsService
    {
        event Action<DiagnosticsReply> NewDiagnosticMessage;
        DiagnosticsReply GetDiagnostics(DiagnosticsRequest request);
        void Send(string message, bool sendToUi = true);
        void Clear();
        void SendSystemDiagnostics();
    }
}
