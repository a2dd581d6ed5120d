/*
 * Defines the network status, connection type and Wi-Fi security enums used for network data.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BrabeZa.Client.Engine.Dto
{
    /// <summary>
    /// StringEnumConverter reads and writes the EnumMember text, so NoInternet travels as "no
    /// internet". None has no EnumMember and travels as its name.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum NetworkStatus
    {
        None = 0,
        [EnumMember(Value = "not sure")] NotSure,
        [EnumMember(Value = "no internet")] NoInternet,
        [EnumMember(Value = "has internet")] HasInternet,
        [EnumMember(Value = "captive portal")] CaptivePortal,
        [EnumMember(Value = "not ready")] NotReady
    }

    /// <summary>
    /// Neither this enum nor WifiNetworkSecurity has a converter attribute here, so their numbers
    /// follow declaration order, with the first member as 0.
    /// </summary>
    public enum NetworkType
    {
        NetworkTypeNoConnection,
        NetworkTypeUnknown,
        NetworkTypeWifi,
        NetworkTypeEthernet,
        NetworkTypeBluetooth,
        NetworkTypeWimax,
        NetworkTypeCellular
    }

    public enum WifiNetworkSecurity
    {
        WifiNetworkSecurityNone,
        WifiNetworkSecurityDynamicWEP,
        WifiNetworkSecurityEnterprise,
        WifiNetworkSecurityPersonal,
        WifiNetworkSecurityWEP,
        WifiNetworkSecurityWPA2Enterprise,
        WifiNetworkSecurityWPA2Personal,
        WifiNetworkSecurityWPAEnterprise,
        WifiNetworkSecurityWPAEnterpriseMixed,
        WifiNetworkSecurityWPAPersonal,
        WifiNetworkSecurityWPAPersonalMixed,
        WifiNetworkSecurityUnknown
    }    
}
