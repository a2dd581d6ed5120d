using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.Managers
{
    /// <summary>
    /// The SSID of the Wi-Fi network this machine is connected to, read from the WLAN service
    /// through "netsh wlan show interfaces"; null when no wireless interface is connected.
    /// ConnectedWifiName is refreshed whenever the machine's network addresses change.
    /// </summary>
    public class WifiService : NotifyPropertyChangedBase, IWifiService
    {
        private static readonly Regex SsidLine = new Regex(@"^\s*SSID\s*:\s*(.+?)\s*$", RegexOptions.Multiline);

        private string _connectedWifiName;

        public WifiService()
        {
            NetworkChange.NetworkAddressChanged += (s, e) => ConnectedWifiName = GetConnectedWifiName();
            _connectedWifiName = GetConnectedWifiName();
        }

        public string ConnectedWifiName
        {
            get => _connectedWifiName;
            private set => SetProperty(ref _connectedWifiName, value);
        }

        public string GetConnectedWifiName()
        {
            var wirelessUp = NetworkInterface.GetAllNetworkInterfaces()
                .Any(x => x.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 && x.OperationalStatus == OperationalStatus.Up);
            if (!wirelessUp)
                return null;

            var startInfo = new ProcessStartInfo("netsh", "wlan show interfaces")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            using (var netsh = Process.Start(startInfo))
            {
                var output = netsh.StandardOutput.ReadToEnd();
                netsh.WaitForExit();
                var match = SsidLine.Match(output);
                return match.Success ? match.Groups[1].Value : null;
            }
        }
    }
}
