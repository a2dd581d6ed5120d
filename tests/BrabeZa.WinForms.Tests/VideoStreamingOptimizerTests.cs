/*
 * Tests the smart DNS manager on a machine built in a temporary folder. OnMachine points the
 * adapter list, the registry and the settings file into that folder, runs the test body, and then
 * removes everything. The adapter list holds a LAN adapter served by DHCP and a TAP adapter. The
 * tests read each adapter's NameServer registry value to see what SmartDnsManager wrote, first
 * directly and then after MainForm has handled an OpenVPN session's events.
 */
using System;
using System.IO;
using System.Reflection;
using BrabeZa.Managers;
using BrabeZa.Properties;
using Microsoft.Win32;
using Xunit;

namespace BrabeZa.WinForms.Tests
{
    public class VideoStreamingOptimizerTests
    {
        /// <summary>
        /// The per-adapter TCP/IP parameter keys, one subkey per adapter SettingID.
        /// </summary>
        private const string InterfacesKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces\";
        private static readonly string[] SmartDns = { "127.0.0.53", "127.0.0.54" };

        private static string NameServer(string settingId)
        {
            // Registry.GetValue returns null when the key or the value is missing. Mapping that to
            // an empty string lets "no name server set" compare equal to string.Empty.
            return (string)Registry.GetValue(InterfacesKey + settingId, "NameServer", null) ?? string.Empty;
        }

        /// <summary>
        /// Runs the test on the machine off Windows: the adapters that WMI's stand-in lists, and a
        /// registry and settings file of its own.
        /// </summary>
        private static void OnMachine(Action test)
        {
            // A fresh folder per call, so tests never share adapters, registry contents or
            // settings.
            var root = Path.Combine(Path.GetTempPath(), "brabeza-vso-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("BRABEZA_NETSTATE_DIR", Path.Combine(root, "netstate"));
            // Mono keeps its registry under this path, so registry writes land inside the
            // temporary folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
            Directory.CreateDirectory(Path.Combine(root, "netstate"));
            File.WriteAllText(Path.Combine(root, "netstate", "adapters.json"),
                @"{""Adapters"": [
                    {""SettingID"": ""{LAN-1}"", ""InterfaceIndex"": 7, ""ServiceName"": ""e1iexpress"", ""Description"": ""Ethernet"", ""DhcpNameServers"": [""192.168.1.1""]},
                    {""SettingID"": ""{TAP-1}"", ""InterfaceIndex"": 9, ""ServiceName"": ""tap0901"", ""Description"": ""TAP-Windows Adapter V9"", ""DhcpNameServers"": []}]}");
            // The file name is saved here and restored in the finally block, so later tests use
            // their own settings file again.
            var settingsFile = SettingsFileProvider.FileName;
            SettingsFileProvider.FileName = Path.Combine(root, "user.settings");
            try
            {
                test();
            }
            finally
            {
                SettingsFileProvider.FileName = settingsFile;
                // The recursive delete removes the adapter list, the registry and the settings
                // file together.
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Turning the optimizer on points every non-VPN adapter at the smart DNS servers (the TAP
        /// adapter keeps its own); turning it off gives each adapter back what it had, here DHCP.
        /// </summary>
        [Fact]
        public void OnSetsTheSmartDnsOnNonVpnAdaptersAndOffRestoresThem()
        {
            OnMachine(() =>
            {
                var dnsUtils = new DnsUtils();
                using (var manager = new SmartDnsManager(dnsUtils) { SmartDnsAddresses = SmartDns })
                {
                    Assert.True(manager.SetSmartDnsMode());
                    Assert.True(Settings.Default.SmartDnsIsUsed);
                    // The manager writes the addresses comma-joined, in the order they were given.
                    Assert.Equal("127.0.0.53,127.0.0.54", NameServer("{LAN-1}"));
                    // The TAP adapter is left untouched and keeps an empty value.
                    Assert.Equal(string.Empty, NameServer("{TAP-1}"));
                    Assert.True(dnsUtils.CheckDnsAddresses(SmartDns, true));

                    Assert.True(manager.ClearSmartDnsMode());
                    Assert.False(Settings.Default.SmartDnsIsUsed);
                    // The LAN adapter had no static value before, only DHCP, so restoring it
                    // leaves the value empty.
                    Assert.Equal(string.Empty, NameServer("{LAN-1}"));
                    Assert.False(dnsUtils.CheckDnsAddresses(SmartDns, true));
                }
            });
        }

        /// <summary>
        /// An OpenVPN session hands the form its pushed DNS; once the session has ended, the
        /// optimizer still sets the server list's smart DNS.
        /// </summary>
        [Fact]
        public void AfterAnOpenVpnSessionOnSetsTheSmartDns()
        {
            OnMachine(() =>
            {
                using (var form = new MainForm())
                {
                    var any = BindingFlags.Instance | BindingFlags.NonPublic;
                    // Raises the form's private OpenVPN event handler directly, with the form
                    // itself as sender.
                    Action<EOvpnEventType, string> ovpnEvent = (type, data) =>
                        typeof(MainForm).GetMethod("OvpnProxy_ProxyEvent", any).Invoke(form, new object[] { form, new OvpnEventArgs(type, data) });
                    // Gives the form a usage manager built with null dependencies, before any
                    // event reaches the handler.
                    typeof(MainForm).GetField("_usageManager", any).SetValue(form, new UsageManager(null, null, null, null, UsageManager.EUnitsTestMode.None));
                    ovpnEvent(EOvpnEventType.DnsListObtained, "10.8.0.1,10.8.0.2");
                    // The session is marked connected before the Disconnected event arrives.
                    typeof(MainForm).GetField("_vpnStatus", any).SetValue(form, MainForm.VpnStatus.Connected);
                    ovpnEvent(EOvpnEventType.Disconnected, null);

                    // The form's own manager is used and disposed here, after its addresses are
                    // replaced.
                    using (var manager = (SmartDnsManager)typeof(MainForm).GetField("_smartDnsManager", any).GetValue(form))
                    {
                        manager.SmartDnsAddresses = SmartDns;
                        Assert.True(manager.SetSmartDnsMode());
                        Assert.Equal("127.0.0.53,127.0.0.54", NameServer("{LAN-1}"));
                        Assert.True(manager.ClearSmartDnsMode());
                    }
                }
            });
        }
    }
}
