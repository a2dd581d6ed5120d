/*
 * Queries Wi-Fi adapters through the NativeWifi wrapper for network names. It returns either the
 * distinct SSIDs visible on any adapter or the SSID of the first connected adapter. SSID bytes are
 * decoded as ASCII up to the reported length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NativeWifi;
using System.Text;

namespace BrabeZa.Utils
{
    public static class WifiUtil
    {
        public static List<string> GetAllWifiNetworksInformation()
        {
            var wlanClient = new WlanClient();
            var networkNames = new List<string>();

            foreach (WlanClient.WlanInterface wlanInterface in wlanClient.Interfaces)
            {
                // The flag also includes hidden networks that have manually set up profiles.
                Wlan.WlanAvailableNetwork[] networks = wlanInterface.GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags.IncludeAllManualHiddenProfiles);
                foreach (Wlan.WlanAvailableNetwork network in networks)
                {
                    Wlan.Dot11Ssid ssid = network.dot11Ssid;
                    // Only the first SSIDLength bytes are valid, and the rest of the SSID buffer
                    // is ignored. Bytes outside ASCII decode as '?'.
                    string networName = new string(Encoding.ASCII.GetChars(ssid.SSID, 0, (int)ssid.SSIDLength));
                    // The same SSID can show up on several adapters or in several entries, so
                    // duplicates are dropped and first-seen order is kept.
                    if (!networkNames.Contains(networName))
                    {
                        networkNames.Add(networName);
                    }
                }

            }

            return networkNames;
        }

        public static string GetConnectedWifiNetworkName()
        {
            var wlanClient = new WlanClient();
            var networkNames = new List<string>();

            foreach (WlanClient.WlanInterface wlanInterface in wlanClient.Interfaces)
            {
                if (wlanInterface.InterfaceState == Wlan.WlanInterfaceState.Connected)
                {
                    Wlan.Dot11Ssid ssid = wlanInterface.CurrentConnection.wlanAssociationAttributes.dot11Ssid;
                    networkNames.Add(new string(Encoding.ASCII.GetChars(ssid.SSID, 0, (int) ssid.SSIDLength)));
                }
            }

            // With several connected adapters, the first in enumeration order wins. If none is
            // connected, the result is an empty string.
            var connectedWifi = networkNames.FirstOrDefault();

            return connectedWifi != null ? connectedWifi.Trim() : string.Empty;
        }
    }
}
