/*
 * Checks that a Lightway client found already running is adopted by the connector. Its exit,
 * whether on its own or after Stop, must leave the connector not running with WIN_LW_EXITED as the
 * last state. The fakes hand out one Client for any process lookup and throw on starting, killing,
 * reading or saving a config. Any attempt by the connector to start, kill or configure anything
 * therefore fails the test.
 */
using System.Diagnostics;
using BrabeZa.Common.Shared.Diagnostics;
using BrabeZa.Common.Shared.IO;
using BrabeZa.VpnService.Implementation.Lightway;
using BrabeZa.VpnService.Implementation.Lightway.Data;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BrabeZa.VpnService.Tests;

/// <summary>
/// A lightway client already running when the connector is built is adopted; its end frees the connector.
/// </summary>
public class LightwayConnectorTests
{
    [Fact]
    public void AdoptedClientThatExitsFreesTheConnector()
    {
        var client = new Client();
        var connector = Connector(client);
        // The connector is running without Start, because the constructor picked up the process
        // from GetProcess.
        Assert.True(connector.IsLightwayRunning);

        // Exit raises Exited only when EnableRaisingEvents is set, so this also shows the
        // connector turned it on.
        client.Exit();

        Assert.False(connector.IsLightwayRunning);
        Assert.Equal(LightwayState.WIN_LW_EXITED, connector.LastStateChange.NewState);
    }

    [Fact]
    public void AdoptedClientStoppedThenReportingItsExitEndsCleanly()
    {
        var client = new Client();
        var connector = Connector(client);

        // Stop must succeed without Processes.Kill, which throws. The Exited event that arrives
        // after it must still end in the exited state.
        Assert.True(connector.Stop());
        client.Exit();

        Assert.False(connector.IsLightwayRunning);
        Assert.Equal(LightwayState.WIN_LW_EXITED, connector.LastStateChange.NewState);
    }

    private static LightwayConnector Connector(Client client) => new(NullLogger<LightwayConnector>.Instance,
        new LightwayStreamProcessor(NullLogger<LightwayStreamProcessor>.Instance), new Processes(client), new ConfigManager(),
        TestServices.LogCollector(), TestServices.Build);

    private sealed class Client : IProcess
    {
        /// <summary>
        /// Raised only from Exit, and only when EnableRaisingEvents is true.
        /// </summary>
        public event Action<object, EventArgs> Exited;

        public StreamReader StandardOutput => StreamReader.Null;
        public StreamReader StandardError => StreamReader.Null;
        public int ExitCode => 0;
        public bool HasExited { get; set; }
        public bool EnableRaisingEvents { get; set; }
        public int Id => 4242;
        public ProcessStartInfo StartInfo { get; } = new();

        public void Exit()
        {
            HasExited = true;
            if (EnableRaisingEvents)
            {
                Exited?.Invoke(this, EventArgs.Empty);
            }
        }

        public void WaitForExit() { }
        /// <summary>
        /// Returns the current state at once instead of waiting.
        /// </summary>
        public bool WaitForExit(int milliseconds) => HasExited;
        public void Kill() => HasExited = true;
    }

    private sealed class Processes(Client client) : IProcessService
    {
        /// <summary>
        /// Any name and path yield the same client, so the connector always finds it running.
        /// </summary>
        public IProcess GetProcess(string processName, string specifiedPath = null) => client;

        // The client ends on Ctrl-C; its Exited event comes later, on another thread.
        public bool SendCtrlC(IProcess process, int? waitForExitTimeout = null) => client.HasExited = true;

        /// <summary>
        /// These throw, so any use of them fails the test.
        /// </summary>
        public IProcess Start(ProcessStartInfo startInfo) => throw new NotSupportedException();
        public void Kill(IProcess process) => throw new NotSupportedException();
        public string ReadStandardOutput(IProcess process) => throw new NotSupportedException();
        public bool WaitForExit(IProcess process, int timeout = Timeout.Infinite) => throw new NotSupportedException();
        public IProcess GetProcessById(int processId) => throw new NotSupportedException();
    }

    private sealed class ConfigManager : ILightwayConfigManager
    {
        /// <summary>
        /// Throws, because adopting a client must not write a config.
        /// </summary>
        public DiskLocation Save(LightwayConfig config) => throw new NotSupportedException();
    }
}
