using System;
using System.Text;
using BrabeZa.Common.Logging;
using BrabeZa.VpnService.Implementation.Lightway.Data;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;
using BrabeZa.VpnService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.Logging;

public class LogCollector : ILogCollector
{
    private readonly ILogger<LogCollector> _logger;
    private readonly IObfuscationUtil _obfuscationUtil;

    /// <summary>
    /// Holds every line added since the last ClearLog; GetDiagnosticsLog returns its whole
    /// contents.
    /// </summary>
    private readonly StringBuilder _bob = new StringBuilder();

    public LogCollector(ILogger<LogCollector> logger, IObfuscationUtil obfuscationUtil)
    {
        _logger = logger;
        _obfuscationUtil = obfuscationUtil;
    }

    public event Action<LogMessage>? NewLogLine;

    public void AddDiagnosticLogLine(LightwayLogMessage message)
    {
        // When traffic statistics are set, their string form is appended after the message text.
        AddLine(message.Message, message.TrafficStatistics);
    }

    public void AddDiagnosticLogLine(OpenVPNLogMessage message)
    {
        AddLine(message.Message, (TrafficStatistics?)null);
    }

    public void AddDiagnosticLogLine(string message)
    {
        // Also written to the service logger at debug level, then wrapped as a Lightway message
        // with no statistics so it gets the same "[Diagnostics]" prefix.
        _logger.LogDebug(message);

        this.AddDiagnosticLogLine(new LightwayLogMessage {Message =  message});
    }

    public string GetDiagnosticsLog()
    {
        return _bob.ToString();
    }

    public void NewConnectionAttempt(LightwayConfig config, int retryCount)
    {
        this.NewConnectionAttempt(config.Description, config.Server, config.ObfsMethodName, "lightway_" + config.Protocol, retryCount);
    }

    public void NewConnectionAttempt(OpenVPNConfig config, int retryCount)
    {
        string protocol = config.IsTCPProtocol ? "tcp" : "udp";
        NewConnectionAttempt(config.LocationName, config.ServerIP, config.ObfsMethodName, protocol, retryCount);
    }

    public void NewConnectionAttempt(ConnectRequest request, int retryCount)
    {
        NewConnectionAttempt(request.Endpoint.LocationName, request.Endpoint.Ip, string.Empty, request.Endpoint.Protocol.ToString(), retryCount);
    }

    /// <summary>
    /// The log clears when retryCount is 0 or above 10. Attempt 0 starts fresh, attempts 1 to 10
    /// keep appending so earlier tries stay visible, and from 11 on each attempt replaces the log.
    /// obfsMethodName is appended right after the server address; the ConnectRequest overload
    /// passes an empty string.
    /// </summary>
    private void NewConnectionAttempt(string location, string serverIP, string obfsMethodName, string protocol, int retryCount)
    {
        if (retryCount > 10 || retryCount == 0)
        {
            // Clear the log once we're on the 11th retry
            this.ClearLog();
        }

        this.AddLine("");
        this.AddLine("==============================================");
        this.AddLine("");

        this.AddLine($"Connecting to {location}: {serverIP}{obfsMethodName}, protocol: {protocol}");

        this.AddLine("");

        // The retry note goes through AddDiagnosticLogLine(string), so it also reaches the debug
        // log and carries the prefix.
        if (retryCount > 0)
        {
            this.AddDiagnosticLogLine($"Retry attempt #{retryCount}...");
        }
    }

    /// <summary>
    /// The event carries the processed text, so subscribers and the buffer see the same line.
    /// </summary>
    private void AddLine(string line = "")
    {
        line = _obfuscationUtil.ObfuscateLine(line);

        _bob!.AppendLine(line);

        NewLogLine?.Invoke(new LogMessage { Message = line });
    }

    private void AddLine(string message, TrafficStatistics? trafficStatistics)
    {
        string result;

        if (trafficStatistics != null)
        {
            result = $"[Diagnostics] {message} {trafficStatistics}";
        }
        else
        {
            result = $"[Diagnostics] {message}";
        }

        this.AddLine(result);
    }

    /// <summary>
    /// Empties only the buffer; no NewLogLine event is raised.
    /// </summary>
    public void ClearLog()
    {
        _logger.LogDebug("Clearing diagnostic log");

        _bob.Clear();
    }
}
