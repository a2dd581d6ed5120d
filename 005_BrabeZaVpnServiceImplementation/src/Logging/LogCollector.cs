using System;
using System.Text;
using BrabeZa.Common.Logging;
using BrabeZa.VpnService.Implementation.Lightway.Data;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.Logging
{
    public class LogCollector : ILogCollector
    {
        private readonly ILogger<LogCollector> _logger;
        private readonly IIpObfuscationUtil _obfuscationUtil;
        /// <summary>
        /// Holds the whole text that GetDiagnosticsLog returns, and grows until ClearLog runs.
        /// </summary>
        private readonly StringBuilder _bob = new();

        public event Action<LogMessage> NewLogLine;

        public LogCollector(ILogger<LogCollector> logger, IIpObfuscationUtil obfuscationUtil)
        {
            _logger = logger;
            _obfuscationUtil = obfuscationUtil;
        }

        public void AddDiagnosticLogLine(LightwayLogMessage message)
        {
            AddLine(message.ParsedTime, message.Message, message.TrafficStatistics);
        }

        public void AddDiagnosticLogLine(OpenVPNLogMessage message)
        {
            AddLine(message.ParsedTime, message.Message, null);
        }

        /// <summary>
        /// Writes the raw message to the service log at debug level, then adds it to the diagnostic
        /// log stamped with the current time and no traffic statistics.
        /// </summary>
        public void AddDiagnosticLogLine(string message)
        {
            _logger.LogDebug(message);
            AddDiagnosticLogLine(new LightwayLogMessage
            {
                ParsedTime = DateTime.Now,
                Message = message
            });
        }

        public void ClearLog()
        {
            _logger.LogDebug("Clearing diagnostic log");
            _bob.Clear();
            // Subscribers get a message with Clear set and no text, which marks the reset rather
            // than a line.
            NewLogLine?.Invoke(new LogMessage { Clear = true });
        }

        public string GetDiagnosticsLog()
        {
            return _bob.ToString();
        }

        public void NewConnectionAttempt(LightwayConfig config, int retryCount)
        {
            NewConnectionAttempt(config.Description, config.Server, config.ObfsMethodName, "lightway_" + config.Protocol, retryCount);
        }

        public void NewConnectionAttempt(OpenVPNConfig config, int retryCount)
        {
            var tcpOrUdp = config.IsTCPProtocol ? "tcp" : "udp";
            NewConnectionAttempt(config.LocationName, config.ServerIP,config.ObfsMethodName, tcpOrUdp, retryCount);
        }

        private void NewConnectionAttempt(string location, string serverIP, string obfsMethodName, string protocol, int retryCount)
        {
            // For example, a retryCount of 0 or 11 starts a fresh log, while 1 through 10 append
            // to the lines of earlier attempts.
            if (retryCount == 0 || retryCount > 10)
            {
                ClearLog();
            }
            AddLine();
            AddLine("==============================================");
            AddLine();
            AddLine($"Connecting to {location}: {serverIP}{obfsMethodName}, protocol: {protocol}");
            AddLine();
            if (retryCount > 0)
            {
                // The retry note takes the timestamped path, unlike the untimed header lines above
                // it.
                AddDiagnosticLogLine($"Retry attempt #{retryCount}...");
            }
        }

        private void AddLine(string line = "")
        {
            line = _obfuscationUtil.ObfuscateLine(line);
            _bob.AppendLine(line);
            NewLogLine?.Invoke(new LogMessage { Message = line });
        }

        private void AddLine(DateTime? parsedTime, string message, TrafficStatistics trafficStatistics)
        {
            // Messages without a parsed time get a run of spaces in place of the bracketed
            // timestamp.
            string timestamp = parsedTime != null ? parsedTime.Value.ToString("[yyyy-MM-dd HH:mm:ss.fff]") : "                     ";
            string line;
            if (trafficStatistics != null)
            {
                line = $"{timestamp} {message} {trafficStatistics}";
            }
            else
            {
                line = timestamp + " " + message;
            }

            AddLine(line);
        }
    }
}
