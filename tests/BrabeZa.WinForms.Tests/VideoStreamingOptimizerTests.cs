using System;
using System.IO;
using BrabeZa.Managers;
using BrabeZa.Properties;
using Microsoft.Win32;
using Xunit;

namespace BrabeZa.WinForms.Tests
{
    public class VideoStreamingOptimizerTests
    {
        private const string InterfacesKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces\";
        private static readonly string[] SmartDns = { "127.0.0.53", "127.0.0.54" };

        private static string NameServer(string settingId)
        {
            return (string)Registry.GetValue(InterfacesKey + settingId, "NameServer", null) ?? string.Empty;
        }

        /// <summary>
        /// Turning the optimizer on points every non-VPN adapter at the smart DNS servers (the TAP
        /// adapter keeps its own); turning it off gives each adapter back what it had, here DHCP.
        /// </summary>
        [Fact]
        public void OnSetsTheSmartDnsOnNonVpnAdaptersAndOffRestoresThem()
        {
            // The machine off Windows: the adapters that WMI's stand-in lists, and a registry of its own.
            var root = Path.Combine(Path.GetTempPath(), "brabeza-vso-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("BRABEZA_NETSTATE_DIR", Path.Combine(root, "netstate"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
            Directory.CreateDirectory(Path.Combine(root, "netstate"));
            File.WriteAllText(Path.Combine(root, "netstate", "adapters.json"),
                @"{""Adapters"": [
                    {""SettingID"": ""{LAN-1}"", ""InterfaceIndex"": 7, ""ServiceName"": ""e1iexpress"", ""Description"": ""Ethernet"", ""DhcpNameServers"": [""192.168.1.1""]},
                    {""SettingID"": ""{TAP-1}"", ""InterfaceIndex"": 9, ""ServiceName"": ""tap0901"", ""Description"": ""TAP-Windows Adapter V9"", ""DhcpNameServers"": []}]}");
            var settingsFile = SettingsFileProvider.FileName;
            SettingsFileProvider.FileName = Path.Combine(root, "user.settings");
            var dnsUtils = new DnsUtils();
            var manager = new SmartDnsManager(dnsUtils) { SmartDnsAddresses = SmartDns };
            try
            {
                Assert.True(manager.SetSmartDnsMode());
                Assert.True(Settings.Default.SmartDnsIsUsed);
                Assert.Equal("127.0.0.53,127.0.0.54", NameServer("{LAN-1}"));
                Assert.Equal(string.Empty, NameServer("{TAP-1}"));
                Assert.True(dnsUtils.CheckDnsAddresses(SmartDns, true));

                Assert.True(manager.ClearSmartDnsMode());
                Assert.False(Settings.Default.SmartDnsIsUsed);
                Assert.Equal(string.Empty, NameServer("{LAN-1}"));
                Assert.False(dnsUtils.CheckDnsAddresses(SmartDns, true));
            }
            finally
            {
                manager.Dispose();
                SettingsFileProvider.FileName = settingsFile;
                Directory.Delete(root, true);
            }
        }
    }
}
