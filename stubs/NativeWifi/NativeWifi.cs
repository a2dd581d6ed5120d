// Stand-in for the NativeWifi (Managed Wifi API) wrapper of the Windows WLAN API: only the members
// BrabeZa.Utils.WifiUtil calls. The radio's view (interfaces, the networks each one sees, the one it is
// connected to) is read from wifi.json in BRABEZA_NETSTATE_DIR (default <temp>/brabeza-netstate):
// {"Interfaces":[{"Name":"wlan0","Connected":"Home","Networks":["Home","Cafe"]}]}.
// Without that file the machine's wireless interfaces (/sys/class/net/*/wireless) are listed, seeing no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace NativeWifi
{
    public static class Wlan
    {
        public enum WlanGetAvailableNetworkFlags
        {
            IncludeAllAdhocProfiles = 0x00000001,
            IncludeAllManualHiddenProfiles = 0x00000002
        }

        public enum WlanInterfaceState
        {
            NotReady = 0,
            Connected = 1,
            AdHocNetworkFormed = 2,
            Disconnecting = 3,
            Disconnected = 4,
            Associating = 5,
            Discovering = 6,
            Authenticating = 7
        }

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        public struct WlanAvailableNetwork
        {
            public string profileName;
            public Dot11Ssid dot11Ssid;
        }

        public struct WlanAssociationAttributes
        {
            public Dot11Ssid dot11Ssid;
        }

        public struct WlanConnectionAttributes
        {
            public WlanInterfaceState isState;
            public string profileName;
            public WlanAssociationAttributes wlanAssociationAttributes;
        }

        internal static Dot11Ssid Ssid(string name)
        {
            var bytes = Encoding.UTF8.GetBytes(name);
            var ssid = new byte[32];
            Array.Copy(bytes, ssid, Math.Min(bytes.Length, 32));
            return new Dot11Ssid { SSID = ssid, SSIDLength = (uint)Math.Min(bytes.Length, 32) };
        }
    }

    public class WlanClient
    {
        internal class RadioState
        {
            public List<RadioInterface> Interfaces { get; set; } = new List<RadioInterface>();
        }

        internal class RadioInterface
        {
            public string Name { get; set; }
            public string Connected { get; set; }
            public List<string> Networks { get; set; } = new List<string>();
        }

        public class WlanInterface
        {
            private readonly RadioInterface _radio;

            internal WlanInterface(RadioInterface radio)
            {
                _radio = radio;
            }

            public string InterfaceName => _radio.Name;

            /// <summary>
            /// Only Connected or Disconnected is ever reported, chosen by whether a connected name
            /// is set; the Windows WLAN API also reports the other states of the enum.
            /// </summary>
            public Wlan.WlanInterfaceState InterfaceState =>
                string.IsNullOrEmpty(_radio.Connected) ? Wlan.WlanInterfaceState.Disconnected : Wlan.WlanInterfaceState.Connected;

            public Wlan.WlanConnectionAttributes CurrentConnection
            {
                get
                {
                    // A disconnected interface throws InvalidOperationException here, where the
                    // Managed Wifi API fails with a Win32Exception from the failed query.
                    if (InterfaceState != Wlan.WlanInterfaceState.Connected)
                        throw new InvalidOperationException("The interface is not connected to a network.");
                    return new Wlan.WlanConnectionAttributes
                    {
                        isState = Wlan.WlanInterfaceState.Connected,
                        profileName = _radio.Connected,
                        wlanAssociationAttributes = new Wlan.WlanAssociationAttributes { dot11Ssid = Wlan.Ssid(_radio.Connected) }
                    };
                }
            }

            /// <summary>
            /// The flags are ignored here; in the Windows WLAN API they decide whether ad hoc and
            /// hidden-network profiles are added to the list.
            /// </summary>
            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags flags)
            {
                return _radio.Networks.Select(n => new Wlan.WlanAvailableNetwork { profileName = n, dot11Ssid = Wlan.Ssid(n) }).ToArray();
            }
        }

        public WlanClient()
        {
            var dir = Environment.GetEnvironmentVariable("BRABEZA_NETSTATE_DIR");
            var file = Path.Combine(string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "brabeza-netstate") : dir, "wifi.json");
            var state = File.Exists(file)
                ? JsonConvert.DeserializeObject<RadioState>(File.ReadAllText(file))
                : new RadioState
                {
                    Interfaces = (Directory.Exists("/sys/class/net") ? Directory.GetDirectories("/sys/class/net") : new string[0])
                        .Where(d => Directory.Exists(Path.Combine(d, "wireless")))
                        .Select(d => new RadioInterface { Name = Path.GetFileName(d) }).ToList()
                };
            Interfaces = state.Interfaces.Select(i => new WlanInterface(i)).ToArray();
        }

        public WlanInterface[] Interfaces { get; private set; }
    }
}
