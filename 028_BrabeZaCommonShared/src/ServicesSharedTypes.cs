/*
 * Defines adapter kinds and feature flags shared across services. Each member carries a
 * Google.Protobuf OriginalName attribute, which maps it to the upper-case name that protobuf
 * reflection uses for that enum value. The numbers are what a protobuf enum stores, so they must
 * stay as they are.
 */
using System.Diagnostics.CodeAnalysis;
using Google.Protobuf.Reflection;

namespace BrabeZa.Common.Shared {
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum Adapter {
        /// <summary>
        /// Zero is the default of any unset enum field, so a missing adapter reads as NotConnected.
        /// </summary>
        [OriginalName("ADAPTER_NOT_CONNECTED")]
        NotConnected = 0,
        [OriginalName("TAP")]
        Tap = 1,
        [OriginalName("DCO")]
        Dco = 2,
        [OriginalName("TUN")]
        Tun = 3,
        [OriginalName("PKF")]
        Pkf = 4,
        [OriginalName("WG")]
        Wg = 5,
    }

    /// <summary>
    /// No member has the value 5: numbers run 0 to 4, then 6 to 26, so a 5 would have no name.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum Features {
        [OriginalName("SPLIT_TUNNELING")]
        SplitTunneling = 0,
        [OriginalName("AUTO_UPDATE")]
        AutoUpdate = 1,
        /// <summary>
        /// The protobuf name is matched through OriginalName, so IPV_6 pairs with Ipv6 even though
        /// the spellings differ.
        /// </summary>
        [OriginalName("IPV_6")]
        Ipv6 = 2,
        [OriginalName("BRAZE_IN_APP_MESSAGES")]
        BrazeInAppMessages = 3,
        [OriginalName("BRAZE_NATIVE_NOTIFICATIONS")]
        BrazeNativeNotifications = 4,
        /// <summary>
        /// These numbers differ from Entitlement's (BlockTrackers is 0 there but 6 here), so
        /// casting one enum to the other pairs different members.
        /// </summary>
        [OriginalName("BLOCK_TRACKERS")]
        BlockTrackers = 6,
        [OriginalName("BLOCK_ADS")]
        BlockAds = 7,
        [OriginalName("BLOCK_MALICIOUS")]
        BlockMalicious = 8,
        [OriginalName("BLOCK_ADULT")]
        BlockAdult = 9,
        [OriginalName("PASSWORD_MANAGER")]
        PasswordManager = 10,
        [OriginalName("GAMING_SERVERS")]
        GamingServers = 11,
        [OriginalName("DEDICATED_IP_SUBSCRIPTION")]
        DedicatedIpSubscription = 12,
        [OriginalName("PRICING_TIERS")]
        PricingTiers = 13,
        [OriginalName("DEDICATED_IP")]
        DedicatedIp = 14,
        [OriginalName("ALLOW_DEDICATED_IP_PURCHASE")]
        AllowDedicatedIpPurchase = 15,
        [OriginalName("PACKET_FILTER")]
        PacketFilter = 16,
        [OriginalName("LIVE_CHAT")]
        LiveChat = 17,
        [OriginalName("ID_ALERTS")]
        IdAlerts = 18,
        [OriginalName("ID_THEFT_INSURANCE")]
        IdTheftInsurance = 19,
        [OriginalName("DATA_REMOVAL")]
        DataRemoval = 20,
        [OriginalName("CREDIT_SCANNER")]
        CreditScanner = 21,
        [OriginalName("OVPN_DCO")]
        OvpnDco = 22,
        [OriginalName("AUTO_ERROR_REPORTING")]
        AutoErrorReporting = 23,
        [OriginalName("WIRE_GUARD")]
        WireGuard = 24,
        [OriginalName("VPN")]
        Vpn = 25,
        [OriginalName("DSS")]
        Dss = 26,
    }
}
