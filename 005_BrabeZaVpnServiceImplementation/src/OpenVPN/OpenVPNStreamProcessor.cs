/*
 * Reads OpenVPN's console output line by line, forwards every line as a timestamped log message
 * and maps recognised lines to state changes. Each line is checked first for successful
 * completion, then for progress markers, then for error markers, and at most one state change is
 * raised per line. Reading is synchronous and stops only when the stream ends or throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.OpenVPN
{
    public class OpenVPNStreamProcessor : IOpenVPNStreamProcessor
    {
        #region Fields
        private readonly ILogger<OpenVPNStreamProcessor> _logger;

        #endregion Fields

        #region Events

        public event Action<OpenVPNStateChange> StateChanged;
        public event Action<OpenVPNLogMessage> NewLogLine;

        #endregion Events

        #region Initialization

        public OpenVPNStreamProcessor(ILogger<OpenVPNStreamProcessor> logger)
        {
            _logger = logger;
        }

        #endregion Initialization

        #region Implementation

        public void Process(StreamReader stream)
        {
            try
            {
                _logger.LogDebug("Begin processing stream");
                // Blocks the calling thread until the process closes its output; ReadLineAsync is
                // waited on synchronously.
                while (!stream.EndOfStream)
                {
                    string line = stream.ReadLineAsync().GetAwaiter().GetResult();
                    _logger.LogDebug($"Processing: {line}");
                    ParseLogLine(line);
                }
                _logger.LogDebug("Stream process while loop completed");
            }
            catch (Exception ex)
            {
                // Read errors, including a null reader, are logged at debug level and end
                // processing without reaching the caller.
                _logger.LogDebug($"Error reading from openvpn stream: {ex.ToString()}");
            }
        }

        /// <summary>
        /// The negative lookahead keeps the "Completed With Errors" line from counting as
        /// connected, so it falls through to the error list instead.
        /// </summary>
        private readonly Regex _connectedPattern = new Regex("(?i)Initialization Sequence Completed(?! With Errors)", RegexOptions.Compiled);
        /// <summary>
        /// Lines seen while the connection is being set up; any match reports CONNECTING with
        /// SUCCESS.
        /// </summary>
        private readonly Regex[] _progressPatterns = new[]
        {
            new Regex("(?i)TCP connection established", RegexOptions.Compiled),
            new Regex("(?i)Initial packet from", RegexOptions.Compiled),
            new Regex("(?i)VERIFY .*OK", RegexOptions.Compiled),
            new Regex("(?i)Peer Connection Initiated", RegexOptions.Compiled),
            new Regex("(?i)Received control message", RegexOptions.Compiled),
            new Regex("(?i)TUN/TAP device.*opened", RegexOptions.Compiled),
        };
        /// <summary>
        /// Checked only when no progress pattern matched, so a line that matches both lists reports
        /// CONNECTING.
        /// </summary>
        private readonly Regex[] _errorPatterns = new[]
        {
            new Regex("(?i)Network is unreachable.*", RegexOptions.Compiled),
            new Regex("(?i)TLS handshake failed.*", RegexOptions.Compiled),

            // The default OpenVPN behavior upon a connection error is to pause and retry (until the user takes action), this regex detects that behavior
            new Regex("(?i)(?i)UDPv4: Can't assign requested address.*", RegexOptions.Compiled),

            // This pattern signifies that openvpn has been idle for just over a minute and it will exit with server send a goodbye message
            new Regex("(?i)Inactivity timeout.*", RegexOptions.Compiled),

            // SIGUSR[soft|hard,<reason>] received, process exiting
            new Regex("(?i)(SIGUSER1|SIGTERM|SIGKILL)\\[(soft|hard),(.*)\\] received, process exiting", RegexOptions.Compiled),

            // Completed with errors
            new Regex("(?i)Initialization Sequence Completed With Errors", RegexOptions.Compiled),

            // Windows driver issues
            new Regex("(?i)(.*)\\(code=995\\)", RegexOptions.Compiled),

            // Error connecting (ffr OpenvpnXL-9)
            new Regex("(?i)TCP: connect to .* failed.*: (.*)", RegexOptions.Compiled),
        };

        private void ParseLogLine(string line)
        {
            OpenVPNLogMessage message = ParseOpenVPNLogMessage(line);
            // Every line is forwarded, recognised or not, before any state change is raised.
            NewLogLine?.Invoke(message);

            if (_connectedPattern.IsMatch(line))
            {
                StateChanged?.Invoke(new OpenVPNStateChange(OpenVPNState.CONNECTED, OpenVPNStateReason.SUCCESS));
            }
            else
            {
                foreach (var progressPattern in _progressPatterns)
                {
                    if (progressPattern.IsMatch(line))
                    {
                        StateChanged?.Invoke(new OpenVPNStateChange(OpenVPNState.CONNECTING, OpenVPNStateReason.SUCCESS));
                        // Returning skips the error list, so the first progress pattern that
                        // matches wins.
                        return;
                    }
                }
                foreach (var errorPattern in _errorPatterns)
                {
                    if (errorPattern.IsMatch(line))
                    {
                        StateChanged?.Invoke(new OpenVPNStateChange(OpenVPNState.DISCONNECTED, OpenVPNStateReason.ERROR));
                        // Only one error report per line, even if several patterns match.
                        break;
                    }
                }
            }
        }

        private OpenVPNLogMessage ParseOpenVPNLogMessage(string line)
        {
            // The format string is 24 characters long, and that many leading characters of the
            // line are what gets parsed.
            const string openVPNDateFormat = "ddd MMM  d HH:mm:ss yyyy";
            var message = new OpenVPNLogMessage() { Message = line };

            // Lines shorter than the timestamp keep a null ParsedTime, which LogCollector prints
            // as blank padding.
            if (line.Length < openVPNDateFormat.Length) return message;

            try
            {
                message.ParsedTime = DateTime.ParseExact(line.Substring(0, openVPNDateFormat.Length),
                    openVPNDateFormat,
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.AllowWhiteSpaces);
            }
            catch (Exception ex)
            {
                // A line with no leading timestamp only logs a warning and keeps a null
                // ParsedTime; the message text is still returned.
                _logger.LogWarning(ex, "Error parsing date from OpenVPN output: {}", line);
            }

            return message;
        }

        #endregion Implementation
    }
}
