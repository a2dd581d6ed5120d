/*
 * Converts JSON text into preferences, favorite country names and parameters, and resolves a
 * country name to a place within a VpnRoot.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using BrabeZa.AppService.Grpc;
using Place = BrabeZa.AppService.Grpc.Place;

namespace BrabeZa.AppService.Implementation.Services.Migration.Engine
{
    public interface IEngineConverter
    {
        Preferences GetPreferences(string json);
        IReadOnlyCollection<string> GetFavoriteCountries(string json);
        IEnumerable<Parameter> GetParameters(Preferences preferences);
        Place GetCountryPlace(String countryName, VpnRoot vpnRoot); 
    }

    /// <summary>
    /// This enum is distinct from Xc.VpnProtocol. Values run from Automatic = 0 to WireGuard = 9
    /// (for example, Ikev2 = 6), so inserting a member shifts every later number.
    /// </summary>
    public enum VpnProtocol
    {
        Automatic = 0,
        Udp,
        Tcp,
        L2Tp,
        Pptp,
        Sstp,
        Ikev2,
        LightwayUdp,
        LightwayTcp,
        WireGuard
    }

    public enum LightwayCipher
    {
        None,
        Auto,
        Aes,
        Chacha20
    }

    /// <summary>
    /// System.Text.Json reads and writes this enum through SplitTunnelingSettingsJsonConverter.
    /// </summary>
    [JsonConverter(typeof(SplitTunnelingSettingsJsonConverter))]
    public enum SplitTunnelingSettings
    {
        None = 0,
        Disabled,
        Internet,
        Vpn,
        Unavailable
    }
}
