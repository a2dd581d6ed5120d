/*
 * Turns data saved by the engine into the service's gRPC types. Preferences and favourite-country
 * lists arrive as JSON stored inside a JSON string, so each is decoded twice. GetParameters maps a
 * Preferences object to single-field Parameter objects and leaves out absent settings, while
 * GetCountryPlace resolves a country name against the VPN location tree. Private helpers translate
 * the split tunnelling, cipher and protocol enums, with a fallback for unknown values.
 */
using BrabeZa.AppService.Grpc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace BrabeZa.AppService.Implementation.Services.Migration.Engine
{
    public class EngineConverter:IEngineConverter
    {
        public Preferences GetPreferences(string json)
        {
            // The first call unwraps the JSON string literal and the second parses its text; with
            // no options passed, keys must match the Preferences property names exactly, case
            // included. A literal null becomes an empty string, which the second call rejects with
            // a JsonException, and inner text of null yields a null Preferences.
            var data = JsonSerializer.Deserialize<string>(json);
            return JsonSerializer.Deserialize<Engine.Preferences>(data ?? "");
        }

        public IReadOnlyCollection<string> GetFavoriteCountries(string json)
        {
            // Same two-step decoding as GetPreferences; the inner text must be a JSON array of
            // country names, and inner text of null gives a null collection.
            var data = JsonSerializer.Deserialize<string>(json);
            return JsonSerializer.Deserialize<IReadOnlyCollection<string>>(data ?? "");
        }

        public IEnumerable<Parameter> GetParameters(Preferences preferences)
        {
            // Each entry sets one field on its own Parameter. GetParamOrNull entries are null, and
            // so dropped, when the preference was missing from the JSON, while the plain new
            // Parameter entries are always sent. The network lock is on only for a positive
            // TrafficGuardLevel: 2 gives true, while 0 or a missing level gives false because a
            // lifted comparison with null is false. NetworkLockDisableIpv6 is always sent as
            // false, whatever DisableIpv6 holds.
            var parameters = new Parameter[]
            {
                GetParamOrNull(
                    (p, v) => p.EnableSoldavel = v,
                    preferences.EnableSoldavel),

                GetParamOrNull(
                    (p, v) => p.NotificationsConnectionStatus = v,
                    preferences.ConnectionStatusNotification),

                GetParamOrNull(
                    (p, v) => p.UiAutoConnectOnLaunch = v,
                    preferences.Autoconnect),

                GetParamOrNull(
                    (p, v) => p.UiStartMinimized = v,
                    preferences.StartUIMinimized),

                GetParamOrNull(
                    (p, v) => p.UiLaunchOnStartup = v,
                    preferences.LaunchOnStartup),

                new Parameter
                {
                    NetworkLockEnabled = preferences.TrafficGuardLevel > 0
                },

                GetParamOrNull(
                    (p, v) => p.NetworkLockAllowLocal = v,
                    preferences.AllowLANThroughTrafficGuard),

                GetParamOrNull<bool>(
                    (p, v) => p.NetworkLockDisableIpv6 = v,
                    false),

                new Parameter
                {
                    LightwayCipher = GetCipher(preferences.LightwayCipher)
                },

                new Parameter
                {
                    Protocol = GetProtocol(preferences.Protocol)
                },

                new Parameter
                {
                    SplitTunnelApplications = GetSplitTunnelApplications(preferences.SplitTunneling, preferences.ManuallySelectedSplitTunnelingAppInfos)
                },

                new Parameter
                {
                    SplitTunnelMode = GetSplitTunnelMode(preferences.SplitTunneling)
                },

                GetParamOrNull(
                    (p, v) => p.ClientAutoUpdateEnabled = v,
                    preferences.ClientAutoUpdateEnabled),

                GetParamOrNull(
                    (p, v) => p.EnableLightwayTurbo = v,
                    preferences.EnableLightwayTurbo),

                GetParamOrNull(
                    (p, v) => p.PkfTunnels = v,
                    preferences.PkfTunnels),

                GetParamOrNull(
                    (p, v) => p.EnableSendConnectionErrors = v,
                    preferences.EnableSendDiagnosticErrors)
            };

            // Drops the null entries; Cast only narrows the static type and converts nothing, and
            // the result is evaluated lazily over the array built above.
            return parameters.Where(x => x != null).Cast<Parameter>();
        }

        /// <summary>
        /// Searches every country of every continent in order and takes the first whose name equals
        /// the stripped input with ordinal, case-sensitive equality; no match gives null, which the
        /// caller logs and skips.
        /// </summary>
        public Place GetCountryPlace(string countryName, VpnRoot vpnRoot)
        {
            string sanitizedName = LocationNameSanitizer.Strip(countryName);

            var country = vpnRoot.Continents
                .SelectMany(x => x.Countries)
                .FirstOrDefault(x => x.Name == sanitizedName);
            if (country == null)
            {
                return null;
            }

            return new Place
            {
                Country = country
            };
        }

        /// <summary>
        /// Copies the name and path of each application into one of three lists: no_vpn entries go
        /// to InternetApplications, use_vpn entries to VpnApplications and manually selected ones
        /// to ManualApplications. A null list counts as empty.
        /// </summary>
        private static SplitTunnelApplications GetSplitTunnelApplications(SplitTunneling splitTunneling, IEnumerable<SplitTunnelingApplicationInfo> manuallySelectedApps)
        {
            var result = new SplitTunnelApplications();

            // With no split tunnelling section the result stays empty, manually selected apps
            // included.
            if (splitTunneling == null)
            {
                return result;
            }

            var blackListedApps = splitTunneling.BlacklistedApps ?? new List<SplitTunnelingApplicationInfo>();
            foreach (var app in blackListedApps)
            {
                result.InternetApplications.Add(new SplitTunnelApplication
                {
                    ApplicationName = app.Name,
                    ApplicationPath = app.Path
                });
            }

            var whitelistedApps = splitTunneling.WhitelistedApps ?? new List<SplitTunnelingApplicationInfo>();
            foreach (var app in whitelistedApps)
            {
                result.VpnApplications.Add(new SplitTunnelApplication
                {
                    ApplicationName = app.Name,
                    ApplicationPath = app.Path
                });
            }

            var manuallySelected = manuallySelectedApps ?? new List<SplitTunnelingApplicationInfo>();
            foreach (var app in manuallySelected)
            {
                result.ManualApplications.Add(new SplitTunnelApplication
                {
                    ApplicationName = app.Name,
                    ApplicationPath = app.Path
                });
            }

            return result;
        }

        private static SplitTunnelMode GetSplitTunnelMode(SplitTunneling splitTunneling)
        {
            if (splitTunneling == null)
            {
                return SplitTunnelMode.Disabled;
            }

            // Only None becomes Selected; Unavailable, a null section and any unlisted value all
            // fall back to Disabled.
            return splitTunneling.Mode switch
            {
                SplitTunnelingSettings.Disabled => SplitTunnelMode.Disabled,
                SplitTunnelingSettings.Internet => SplitTunnelMode.Internet,
                SplitTunnelingSettings.None => SplitTunnelMode.Selected,
                SplitTunnelingSettings.Unavailable => SplitTunnelMode.Disabled,
                SplitTunnelingSettings.Vpn => SplitTunnelMode.Vpn,
                _ => SplitTunnelMode.Disabled
            };
        }

        private LightwayCipherParameter GetCipher(LightwayCipher cipher)
        {
            // None and unknown values fall back to Auto, as Auto itself does.
            return cipher switch
            {
                LightwayCipher.None => LightwayCipherParameter.Auto,
                LightwayCipher.Auto => LightwayCipherParameter.Auto,
                LightwayCipher.Aes => LightwayCipherParameter.Aes256Gcm,
                LightwayCipher.Chacha20 => LightwayCipherParameter.ChaCha20,
                _ => LightwayCipherParameter.Auto
            };
        }

        private Protocol GetProtocol(VpnProtocol protocol)
        {
            // Unlisted protocols fall back to automatic selection.
            return protocol switch
            {
                VpnProtocol.Automatic => Protocol.ProtocolAutomatic,
                VpnProtocol.LightwayUdp => Protocol.ProtocolLightwayUdp,
                VpnProtocol.LightwayTcp => Protocol.ProtocolLightwayTcp,
                VpnProtocol.Tcp => Protocol.ProtocolTcp,
                VpnProtocol.Udp => Protocol.ProtocolUdp,
                VpnProtocol.Ikev2 => Protocol.ProtocolIkev2,
                VpnProtocol.L2Tp => Protocol.ProtocolL2Tp,
                VpnProtocol.WireGuard => Protocol.ProtocolWireguard,
                _ => Protocol.ProtocolAutomatic
            };
        }

        /// <summary>
        /// Returns null for a missing value so GetParameters can filter it out; otherwise it builds
        /// an empty Parameter and lets the setter fill one field. For example, LaunchOnStartup true
        /// gives a Parameter whose UiLaunchOnStartup is true, while null gives no Parameter at all.
        /// </summary>
        private Parameter GetParamOrNull<T>(Action<Parameter, T> setter, T? value) where T : struct
        {
            if (value == null)
            {
                return null;
            }

            var param = new Parameter();
            setter(param, (T)value);
            return param;
        }
    }
}
