/*
 * Contract for the diagnostics log. Lines arrive from Lightway messages, OpenVPN messages or plain
 * text, and NewLogLine raises LogMessage values. Connection attempts are recorded with their retry
 * count for either protocol or for a gRPC request. It also clears the log or returns it as text.
 */
using BrabeZa.VpnService.Implementation.Lightway.Data;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;
using System;

namespace BrabeZa.VpnService.Implementation.Logging
{
    public interface ILogCollector
    {
        event Action<LogMessage> NewLogLine;

        void AddDiagnosticLogLine(LightwayLogMessage message);

        void AddDiagnosticLogLine(OpenVPNLogMessage message);

        void AddDiagnosticLogLine(string message);

        void ClearLog();

        string GetDiagnosticsLog();

        void NewConnectionAttempt(LightwayConfig config, int retryCount);

        void NewConnectionAttempt(OpenVPNConfig config, int retryCount);

        void NewConnectionAttempt(BrabeZa.VpnService.Grpc.ConnectRequest request, int retryCount);
    }
}
