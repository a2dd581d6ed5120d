/*
 * Produces plain-text diagnostic reports. GetDiagnostic combines the app version, several stored
 * parameters, the selected VPN location and the client's redacted diagnostics.
 * GetNetworkAdapterDiagnostics dumps the IP settings and IPv4 counters of every network interface
 * on the machine. Parameters and location are read on each call, while the client is fetched once
 * at construction.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.Services.Parameters;
using BrabeZa.AppService.Implementation.SharedLibrary;
using BrabeZa.AppService.Implementation.Vpn;
using System.Text;

namespace BrabeZa.AppService.Implementation.Logging
{
    public class SharedLibLogEnhancer : ISharedLibLogEnhancer
    {
        private readonly IParameterService _parameterService;
        private readonly IVpnLocationManager _vpnLocationManager;
        private readonly IWindowsClientAdapter _client;

        public SharedLibLogEnhancer(IXcClientManager clientManager,
            IParameterService parameterService, IVpnLocationManager vpnLocationManager)
        {
            _parameterService = parameterService;
            _vpnLocationManager = vpnLocationManager;
            // GetClient is called only here, and every later report reuses this reference.
            _client = clientManager.GetClient();
        }

        public string GetDiagnostic()
        {
            // Each parameter read is null-conditional, so a missing parameter yields null, which
            // is later shown as Disabled or as an empty value.
            var networkLockEnabled = _parameterService.GetParameter(ParameterName.NetworkLockEnabled)?.NetworkLockEnabled;
            var networkLockAllowDevice = _parameterService.GetParameter(ParameterName.NetworkLockAllowLocal)?.NetworkLockAllowLocal;
            var pkfTunnels = _parameterService.GetParameter(ParameterName.PkfTunnels)?.PkfTunnels;
            var turboEnabled = _parameterService.GetParameter(ParameterName.EnableLightwayTurbo)?.EnableLightwayTurbo;

            var sb = new StringBuilder();
            sb.Append("Proteus Version: ");
            // The version comes from this class's own assembly, not from the client or the native
            // library.
            sb.AppendLine(this.GetType().Assembly.GetName().Version.ToString());
            sb.Append("Network Lock Enabled: ");
            sb.AppendLine(GetEnabled(networkLockEnabled ?? false));
            sb.Append("Allow Local Device Access: ");
            sb.AppendLine(GetEnabled(networkLockAllowDevice ?? false));
            sb.Append("Selected Location: ");
            // The regular location's name is preferred, with the DIP location's name as fallback.
            // If both are missing, AppendLine(null) writes only a line break.
            sb.AppendLine(_vpnLocationManager.CurrentLocation?.Location?.Name ?? _vpnLocationManager.CurrentLocation?.DipLocation?.Location?.Name);
            sb.Append("Is location a DIP location? ");
            // Example: a CurrentLocation with no Location and a DIP location named X gives
            // "Selected Location: X" and "Yes". A DIP location without a name counts as No.
            sb.AppendLine(_vpnLocationManager.CurrentLocation?.DipLocation?.Location?.Name != null ? "Yes" : "No");
            sb.Append("Lightway Turbo: ");
            sb.AppendLine(GetEnabled(turboEnabled ?? false));
            sb.Append("Number of tunnels: ");
            // A missing tunnel count prints as an empty value rather than 0.
            sb.AppendLine(pkfTunnels != null ? pkfTunnels.Value.ToString() : string.Empty);
            sb.AppendLine(_client.GetDiagnostics(redacted: true));
            
            // AppendLine uses Environment.NewLine, which is \r\n on Windows. Removing every \r,
            // including any in the client's text, leaves \n-only line endings.
            return sb.ToString().Replace("\r", string.Empty);
        }

        public string GetNetworkAdapterDiagnostics()
        {
            try
            {
                // Every interface returned is reported with no filtering, and each block ends with
                // a dashed separator line.
                var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

                var sb = new StringBuilder();
                sb.AppendLine("Diagnostic information for network adapters");

                foreach (var networkInterface in networkInterfaces)
                {
                    sb.AppendLine($"{networkInterface.Name}: {networkInterface.Description}");

                    var ipProps = networkInterface.GetIPProperties();
                    var ip4Props = ipProps.GetIPv4Properties();
                    var ip6Props = ipProps.GetIPv6Properties();
                    // The counters printed below are IPv4 statistics only, while for IPv6 just the
                    // MTU is reported.
                    var stats = networkInterface.GetIPv4Statistics();

                    sb.AppendLine($"IPv4 properties for {networkInterface.Name}:");
                    sb.AppendLine($"DHCP Enabled: {ip4Props.IsDhcpEnabled}");
                    sb.AppendLine($"Forwarding Enabled: {ip4Props.IsForwardingEnabled}");
                    sb.AppendLine($"Mtu: {ip4Props.Mtu}");
                    sb.AppendLine($"Automatic private addressing active: {ip4Props.IsAutomaticPrivateAddressingActive}");
                    sb.AppendLine($"Automatic private addressing enabled: {ip4Props.IsAutomaticPrivateAddressingEnabled}");

                    sb.AppendLine($"IPv6 properties for {networkInterface.Name}");
                    sb.AppendLine($"Mtu: {ip6Props.Mtu}");

                    sb.AppendLine($"Adapter properties for {networkInterface.Name}");
                    sb.AppendLine($"DNS suffix: {ipProps.DnsSuffix}");
                    sb.AppendLine($"DNS enabled: {ipProps.IsDnsEnabled}");
                    sb.AppendLine($"Dynamic DNS enabled: {ipProps.IsDynamicDnsEnabled}");

                    sb.AppendLine($"IPv4 statistics for {networkInterface.Name}");
                    sb.AppendLine($"Bytes received: {stats.BytesReceived}");
                    sb.AppendLine($"Bytes sent: {stats.BytesSent}");
                    sb.AppendLine($"Outgoing packets with errors: {stats.OutgoingPacketsWithErrors}");
                    sb.AppendLine($"Incoming packets with errors: {stats.IncomingPacketsWithErrors}");
                    sb.AppendLine($"Outgoing packets discarded: {stats.OutgoingPacketsDiscarded}");
                    sb.AppendLine($"Incoming packets discarded: {stats.IncomingPacketsDiscarded}");
                    sb.AppendLine($"Output queue length: {stats.OutputQueueLength}");
                    sb.AppendLine($"Incoming unknown protocol packets: {stats.IncomingUnknownProtocolPackets}");
                    sb.AppendLine($"Non unicast packets received: {stats.NonUnicastPacketsReceived}");
                    sb.AppendLine($"Non unicast packets sent: {stats.NonUnicastPacketsSent}");
                    sb.AppendLine($"Unicast packets received: {stats.UnicastPacketsReceived}");
                    sb.AppendLine($"Unicast packets sent: {stats.UnicastPacketsSent}");
                    sb.AppendLine("----------------------------------------------------");
                }
               

                return sb.ToString();
            }
            catch (Exception)
            {
                // Any exception from any interface discards the whole report, including adapters
                // already written, and an empty string is returned instead.
                return string.Empty;
            }
        }

        /// <summary>
        /// Maps the flag to the words used throughout the report.
        /// </summary>
        private string GetEnabled(bool enabled)
        {
            return enabled ? "Enabled" : "Disabled";
        }
    }
}
