/*
 * Reads openvpn's standard output line by line and turns it into log messages and connection
 * states. Process blocks on the stream until it ends. Each line goes through ParseLogLine, which
 * always raises NewLogLine with the timestamp stripped. It then raises at most one StateChanged,
 * from the first pattern group that matches. OpenVPNConnector subscribes to both events and calls
 * Process from Run.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.OpenVPN;

public class OpenVPNStreamProcessor : IOpenVPNStreamProcessor
{
    private readonly ILogger<OpenVPNStreamProcessor> _logger;
    /// <summary>
    /// The negative lookahead keeps "Initialization Sequence Completed With Errors" from counting
    /// as connected; _errorPatterns matches that text instead.
    /// </summary>
    private readonly Regex _connectedPattern = new Regex("(?i)Initialization Sequence Completed(?! With Errors)", RegexOptions.Compiled);

    /// <summary>
    /// Any match means the handshake is advancing and maps to CONNECTING/SUCCESS.
    /// </summary>
    private readonly Regex[] _progressPatterns =
    {
        new Regex("(?i)TCP connection established", RegexOptions.Compiled), 
        new Regex("(?i)Initial packet from", RegexOptions.Compiled), 
        new Regex("(?i)VERIFY .*OK", RegexOptions.Compiled),
        new Regex("(?i)Peer Connection Initiated", RegexOptions.Compiled),
        new Regex("(?i)Received control message", RegexOptions.Compiled),
        new Regex("(?i)TUN/TAP device.*opened", RegexOptions.Compiled)
    };

    /// <summary>
    /// Any match maps to DISCONNECTED/ERROR.
    /// </summary>
    private readonly Regex[] _errorPatterns =
    {
        new Regex("(?i)Network is unreachable.*", RegexOptions.Compiled),
        new Regex("(?i)TLS handshake failed.*", RegexOptions.Compiled), new Regex("(?i)(?i)UDPv4: Can't assign requested address.*", RegexOptions.Compiled), new Regex("(?i)Inactivity timeout.*", RegexOptions.Compiled),
        new Regex("(?i)(SIGUSER1|SIGTERM|SIGKILL)\\[(soft|hard),(.*)\\] received, process exiting", RegexOptions.Compiled), new Regex("(?i)Initialization Sequence Completed With Errors", RegexOptions.Compiled), new Regex("(?i)(.*)\\(code=995\\)", RegexOptions.Compiled),
        new Regex("(?i)TCP: connect to .* failed.*: (.*)", RegexOptions.Compiled)
    };

    public event Action<OpenVPNStateChange>? StateChanged;
    public event Action<OpenVPNLogMessage>? NewLogLine;

    public OpenVPNStreamProcessor(ILogger<OpenVPNStreamProcessor> logger)
    {
        _logger = logger;
    }

    public void Process(StreamReader? stream)
    {
        try
        {
            _logger.LogDebug("Begin processing stream");

            // Each read blocks the calling thread until a line arrives. A null stream throws on
            // this first check; the catch below logs it and Process returns without raising any
            // event.
            while (!stream!.EndOfStream)
            {
                string line = stream.ReadLineAsync().GetAwaiter().GetResult();

                _logger.LogDebug("Processing: " + line);

                ParseLogLine(line);
            }

            _logger.LogDebug("Stream process while loop completed");
        }
        catch (Exception ex)
        {
            _logger.LogDebug("Error reading from openvpn stream: " + ex);
        }
    }

    private void ParseLogLine(string line)
    {
        OpenVPNLogMessage message = ParseOpenVPNLogMessage(line);
        NewLogLine?.Invoke(message);

        // Checked in the order connected, progress, error, stopping at the first hit. Example:
        // "Initialization Sequence Completed With Errors" fails the lookahead, matches no progress
        // pattern, and yields DISCONNECTED/ERROR.
        if (_connectedPattern.IsMatch(line))
        {
            StateChanged?.Invoke(new OpenVPNStateChange(OpenVPNState.CONNECTED, OpenVPNStateReason.SUCCESS));

            return;
        }

        foreach (Regex pattern in _progressPatterns)
        {
            if (pattern.IsMatch(line))
            {
                StateChanged?.Invoke(new OpenVPNStateChange(OpenVPNState.CONNECTING, OpenVPNStateReason.SUCCESS));

                return;
            }
        }

        foreach (Regex pattern in _errorPatterns)
        {
            if (pattern.IsMatch(line))
            {
                StateChanged?.Invoke(new OpenVPNStateChange(OpenVPNState.DISCONNECTED, OpenVPNStateReason.ERROR));

                return;
            }
        }
    }

    /// <summary>
    /// The template string is used only for its length, 24 characters. A line of 24 characters or
    /// fewer is kept whole, and a longer one loses its first 24; for example, a 30-character line
    /// keeps its last 6.
    /// </summary>
    private OpenVPNLogMessage ParseOpenVPNLogMessage(string line)
    {
        // ddd MMM  d HH:mm:ss yyyy
        OpenVPNLogMessage diagnosticLogLine;
        if (line.Length <= "ddd MMM  d HH:mm:ss yyyy".Length)
        {
            diagnosticLogLine = new OpenVPNLogMessage
            {
                Message = line
            };
        }
        else
        {
            diagnosticLogLine = new OpenVPNLogMessage
            {
                Message = line.Substring("ddd MMM  d HH:mm:ss yyyy".Length)
            };
        }

        return diagnosticLogLine;
    }
}
