/*
 * Runs the real OpenVPNConnector against in-process services, once with DCO off and once on. It
 * checks that the connector reaches CONNECTED and enables the matching adapter. After Stop it must
 * end in NOT_CONNECTED with reason SUCCESS and the adapter disabled. One WMI service object is
 * given to both the driver and network helper services, so the test can read the adapter state
 * they change. A local config manager writes the config and credential files under ProgramData.
 */
using System.Text;
using BrabeZa.Common.Diagnostics;
using BrabeZa.Common.Networking;
using BrabeZa.Common.Shared.IO;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.OpenVPN;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;
using BrabeZa.VpnService.Implementation.Services;
using BrabeZa.VpnService.Platform;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BrabeZa.VpnService.Tests;

/// <summary>
/// The OpenVPN connector runs the openvpn stand-in to "Initialization Sequence Completed" and stops it with Ctrl-C.
/// The service's own config manager stops at its placeholder keys, so this one writes the config without them.
/// </summary>
[Collection(TestServices.DataFolder)]
public class OpenVpnStandInTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task ConnectorConnectsAndDisconnectsThroughOpenVpn(bool useDco)
    {
        // Shared by DriverService and NetworkHelperService and queried at the end, so all three
        // see one set of adapter states.
        var wmi = new WmiServiceStandIn();
        var connector = new OpenVPNConnector(NullLogger<OpenVPNConnector>.Instance,
            new DriverService(wmi, NullLogger<DriverService>.Instance),
            new ProcessService(NullLogger<ProcessService>.Instance),
            new PlainConfigManager(),
            new OpenVPNStreamProcessor(NullLogger<OpenVPNStreamProcessor>.Instance),
            new NetworkHelperService(NullLogger<NetworkHelperService>.Instance, new NetworkInteropService(), wmi),
            TestServices.LogCollector());
        // Collects every state change the connector raises; the assertions themselves read
        // LastStateChange.
        var states = new List<OpenVPNStateChange>();
        connector.ConnectionStateChanged += states.Add;

        // Run is started on a pool thread so the test can poll and call Stop while it runs;
        // ServerIP matches the remote in ConfigString.
        var run = Task.Run(() => connector.Run(new OpenVPNConfig
        {
            ConfigString = "client\nremote 127.0.0.1 1194\nproto udp\n", EndpointUsername = "user", EndpointPassword = "secret",
            LocationName = "Test Location", ServerIP = "127.0.0.1"
        }, 0, new OvpnSettings { UseDco = useDco }));
        await WaitUntil(() => connector.LastStateChange.NewState == OpenVPNState.CONNECTED);
        // DCO picks DcoAdapterName, otherwise TapAdapterName; the same choice is checked again
        // after the stop.
        Assert.True(wmi.IsEnabled(useDco ? DriverService.DcoAdapterName : DriverService.TapAdapterName));

        Assert.True(connector.Stop());
        // The run task must end within 20 seconds of Stop, or WaitAsync throws TimeoutException
        // and the test fails.
        await run.WaitAsync(TimeSpan.FromSeconds(20));

        Assert.Equal(new OpenVPNStateChange(OpenVPNState.NOT_CONNECTED, OpenVPNStateReason.SUCCESS), connector.LastStateChange);
        Assert.False(wmi.IsEnabled(useDco ? DriverService.DcoAdapterName : DriverService.TapAdapterName));
    }

    private static async Task WaitUntil(Func<bool> condition)
    {
        // The condition is checked before each 50 ms sleep, so one that is already true returns at
        // once; after 20 seconds the assertion fails with "timed out".
        var deadline = DateTime.UtcNow.AddSeconds(20);
        while (!condition())
        {
            Assert.True(DateTime.UtcNow < deadline, "timed out");
            await Task.Delay(50);
        }
    }

    private sealed class PlainConfigManager : IOpenVPNConfigManager
    {
        private readonly DiskFolder _folder = new(DiskArea.ProgramData, "OpenVPNTest");

        /// <summary>
        /// tcpProtocol and useDco are ignored; the content is the given config followed by a
        /// &lt;ca&gt; block.
        /// </summary>
        public DiskLocation SaveConfig(string openVPNConfig, bool tcpProtocol, bool useDco) =>
            Write("config.ovpn", openVPNConfig + "<ca>\n-----BEGIN CERTIFICATE-----\n-----END CERTIFICATE-----\n</ca>\n");

        /// <summary>
        /// Username on the first line and password on the second, with no trailing newline.
        /// </summary>
        public DiskLocation SaveCredentials(string endpointUsername, string endpointPassword) =>
            Write("credentials", $"{endpointUsername}\n{endpointPassword}");

        /// <summary>
        /// Removes the whole OpenVPNTest folder, and both written files with it.
        /// </summary>
        public void DeleteConfigFiles() => TestServices.Disk.DeleteDirectory(_folder);

        private DiskLocation Write(string name, string content)
        {
            var file = _folder.CombineFile(name);
            TestServices.Disk.CreateDirectory(file);
            TestServices.Disk.WriteAllBytes(file, Encoding.UTF8.GetBytes(content));
            return file;
        }
    }
}
