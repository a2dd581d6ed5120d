/*
 * Takes native WireGuard log lines, copies them to the debug logger and the diagnostic log
 * collector, and raises connection state changes based on the text of each line. Pre-release
 * builds add a local-time timestamp to each collected line. State changes are delivered only
 * through StateChanged, so a subscriber that attaches late misses earlier transitions.
 */
using System;
using BrabeZa.Common.Shared.BuildConfig;
using BrabeZa.VpnService.Implementation.Logging;
using BrabeZa.VpnService.Implementation.WireGuard.Native;
using Microsoft.Extensions.Logging;

namespace BrabeZa.VpnService.Implementation.WireGuard;

public class WireGuardStreamProcessor : IWireGuardStreamProcessor
{
    private readonly ILogCollector _logCollector;
    private readonly ILogger<WireGuardStreamProcessor> _logger;
    private readonly IBuildConfigurationHelper _buildConfigurationHelper;

    public WireGuardStreamProcessor(ILogCollector logCollector, ILogger<WireGuardStreamProcessor> logger, IBuildConfigurationHelper buildConfigurationHelper)
    {
        _logCollector = logCollector;
        _logger = logger;
        _buildConfigurationHelper = buildConfigurationHelper;
    }

    public event Action<WireGuardState>? StateChanged;

    public void WireGuardLoggerCallback(Structs.WIREGUARD_LOGGER_LEVEL logLevel, ulong timestamp, string logLine)
    {
        // Null or empty lines are dropped before any logging or state matching.
        if (string.IsNullOrEmpty(logLine))
        {
            return;
        }

        _logger.LogDebug(logLine);
        // The timestamp is read as a FILETIME (100-ns ticks since 1601 UTC) and converted to local
        // time.
        var logString = !_buildConfigurationHelper.IsPreReleaseBuild
            ? $"[{logLevel}] {logLine}"
            : $"[{logLevel}][{DateTime.FromFileTimeUtc((long)timestamp).ToLocalTime()}]: {logLine}";
        _logCollector.AddDiagnosticLogLine(logString);

        // The phrase checks run in order and the first match returns, so a line containing more
        // than one phrase counts as Interface down. Matching ignores case under the current
        // culture.
        if (logLine.Contains("Interface down", StringComparison.CurrentCultureIgnoreCase))
        {
            _logCollector.AddDiagnosticLogLine("Changing state to Disconnecting");
            StateChanged?.Invoke(WireGuardState.Disconnecting);
            return;
        }

        if (logLine.Contains("Created for Peer", StringComparison.CurrentCultureIgnoreCase))
        {
            _logCollector.AddDiagnosticLogLine("Changing state to Connected");
            StateChanged?.Invoke(WireGuardState.Connected);
            return;
        }

        // This phrase raises Disconnecting without writing a state line to the collector.
        if (logLine.Contains("Failed to connect to adapter interface", StringComparison.CurrentCultureIgnoreCase))
        {
            StateChanged?.Invoke(WireGuardState.Disconnecting);
        }
    }
}
