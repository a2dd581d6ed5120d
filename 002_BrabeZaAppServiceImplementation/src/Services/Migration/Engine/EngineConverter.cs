/*
 * Turns stored engine settings into the service's own types. The preferences and
 * favorite-countries files hold a JSON string whose text is itself JSON, so GetPreferences and
 * GetFavoriteCountries decode twice. GetParameters then maps a Preferences object to Parameter
 * messages. It drops settings that are absent and translates enums through GetCipher, GetProtocol
 * and IsSplitTunnelEnabled. GetCountryPlace resolves a saved country name against the current
 * VpnRoot. No method keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Extensions;
using BrabeZa.Services.Common.Extensions;

namespace BrabeZa.AppService.Implementation.Services.Migration.Engine
{
    public class EngineConverter : IEngineConverter
    {
        /// <summary>
        /// The first Deserialize reads a JSON string literal and returns its unescaped text, and
        /// the second parses that text. A JSON null literal gives null content, which is swapped
        /// for an empty string, and System.Text.Json then throws a JsonException that the caller
        /// must handle. No options are passed, so JSON keys must match the Preferences property
        /// names exactly.
        /// </summary>
        public Preferences GetPreferences(string json)
        {
            var content = JsonSerializer.Deserialize<string>(json); // unescapes the json string
            return JsonSerializer.Deserialize<Preferences>(content ?? ""); // deserializes the json to Preferences
        }

        /// <summary>
        /// Uses the same two-step decoding as GetPreferences, and the inner JSON must be an array
        /// of country names.
        /// </summary>
        public IReadOnlyCollection<string> GetFavoriteCountries(string json)
        {
            var content = JsonSerializer.Deserialize<string>(json); // unescapes the json string
            return JsonSerializer.Deserialize<IReadOnlyCollection<string>>(content ?? ""); // deserializes the json to string[]
        }

        /// <summary>
        /// Each nullable bool becomes a parameter only when it has a value, but split tunnel,
        /// network lock, cipher and protocol are always emitted. For example, preferences with only
        /// EnableSoldavel = true yield five parameters: EnableSoldavel, UiSplitTunnelEnabled false,
        /// NetworkLockEnabled false, and cipher and protocol mapped from the enums' default values.
        /// The Where and Cast run lazily, each time the result is enumerated.
        /// </summary>
        public IEnumerable<Parameter> GetParameters(Preferences preferences)
        {
            return new[]
            {
                GetParamOrNull<bool>((p, v) => p.EnableSoldavel = v, preferences.EnableSoldavel),
                GetParamOrNull<bool>((p, v) => p.NotificationsConnectionStatus = v, preferences.ConnectionStatusNotification),
                GetParamOrNull<bool>((p, v) => p.UiAutoConnectOnLaunch = v, preferences.Autoconnect),
                GetParamOrNull<bool>((p, v) => p.UiStartMinimized = v, preferences.StartUIMinimized),
                GetParamOrNull<bool>((p, v) => p.UiLaunchOnStartup = v, preferences.LaunchOnStartup),
                new Parameter{ UiSplitTunnelEnabled = IsSplitTunnelEnabled(preferences.SplitTunneling) },
                new Parameter{ NetworkLockEnabled = preferences.TrafficGuardLevel > 0 },
                GetParamOrNull<bool>((p, v) => p.NetworkLockAllowLocal = v, preferences.AllowLANThroughTrafficGuard),
                GetParamOrNull<bool>((p, v) => p.NetworkLockDisableIpv6 = v, preferences.DisableIpv6),
                new Parameter{ LightwayCipher = GetCipher(preferences.LightwayCipher) },
                new Parameter{ Protocol = GetProtocol(preferences.Protocol) }
            }
            .Where(x => x != null).Cast<Parameter>();
        }

        /// <summary>
        /// Matches the exact, case-sensitive name across all continents and takes the first hit. It
        /// returns null when no country matches, which the caller logs and skips.
        /// </summary>
        public Place GetCountryPlace(string countryName, VpnRoot vpnRoot)
        {
            var country = vpnRoot.Continents.SelectMany(x => x.Countries)
                .FirstOrDefault(x => x.Name == countryName);

            return country == null ? null : new Place { Country = country };
        }

        private LightwayCipherParameter GetCipher(LightwayCipher cipher)
        {
            // None, Auto and any unmapped value all fall back to Auto.
            return cipher switch
            {
                LightwayCipher.None => LightwayCipherParameter.Auto,
                LightwayCipher.Auto => LightwayCipherParameter.Auto,
                LightwayCipher.Aes => LightwayCipherParameter.Aes,
                LightwayCipher.Chacha20 => LightwayCipherParameter.Chacha20,
                _ => LightwayCipherParameter.Auto
            };
        }

        private Grpc.Protocol GetProtocol(VpnProtocol protocol)
        {
            // Any protocol not listed falls back to Automatic.
            return protocol switch
            {
                VpnProtocol.Automatic => Grpc.Protocol.Automatic,
                VpnProtocol.LightwayUdp => Grpc.Protocol.LightwayUdp,
                VpnProtocol.LightwayTcp => Grpc.Protocol.LightwayTcp,
                _ => Grpc.Protocol.Automatic
            };
        }

        /// <summary>
        /// Only Internet and Vpn count as enabled; null, None, Disabled and Unavailable give false.
        /// </summary>
        private bool IsSplitTunnelEnabled(SplitTunneling splitTunneling)
        {
            return splitTunneling != null && splitTunneling.Mode.IsOneOf(
                SplitTunnelingSettings.Internet,
                SplitTunnelingSettings.Vpn);
        }

        /// <summary>
        /// Returns null for a missing value so that GetParameters can filter it out. Otherwise the
        /// setter writes one field on a fresh Parameter, so each result carries a single setting.
        /// </summary>
        private Parameter GetParamOrNull<T>(Action<Parameter, T> setter, T? value) where T : struct
        {
            if (!value.HasValue)
                return null;
            
            var parameter = new Parameter();
            setter(parameter, value.Value);
            return parameter;
        }
    }
}
