/*
 * Maps protocol enum values to their wire strings and back. The constructor builds the forward
 * table, then derives an inverted table from it and adds one combined key that maps to two
 * protocols. StringToVpnProtocols reads a comma-separated list and merges the matches for every
 * entry.
 */
using System.Collections.Generic;
using System.Linq;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Utils;

namespace BrabeZa.Client.EngineProxy
{
    public class VpnProtocolsMapper : IVpnProtocolsMapper
    {
        private static readonly VpnProtocol[] NoProtocols = new VpnProtocol[0];

        private readonly Dictionary<VpnProtocol, string> _direct;
        private readonly Dictionary<string, VpnProtocol[]> _reverse;

        public VpnProtocolsMapper()
        {
            _direct = new Dictionary<VpnProtocol, string>
            {
                { VpnProtocol.NoProto, null }
                , { VpnProtocol.L2tp, "l2tp" }
                , { VpnProtocol.Pptp, "pptp" }
                , { VpnProtocol.SSTP, "sstp" }
                , { VpnProtocol.TCP, "tcp" }
                , { VpnProtocol.UDP, "udp" }
                , { VpnProtocol.IkeV2, "ikev2" }
                , { VpnProtocol.LightwayUdp, "lightway_udp" }
                , { VpnProtocol.LightwayTcp, "lightway_tcp" }
            };

            // NoProto is left out because its value is null and cannot be a key, so every other
            // string maps to a one-element array.
            _reverse = _direct.Where(x => x.Value != null).ToDictionary(x => x.Value, x => new[] { x.Key });

            // Common combo
            _reverse["pptp_l2tp_ipsec"] = new[] { VpnProtocol.Pptp, VpnProtocol.L2tp };
        }

        public string VpnProtocolToString(VpnProtocol protocol)
        {
            // NoProto gives null here, and a value missing from the table makes the indexer throw.
            return _direct[protocol];
        }

        public VpnProtocol[] StringToVpnProtocols(string protocols)
        {
            // A null input returns the shared empty array. Split does not trim, so " udp" matches
            // nothing. For "udp,pptp_l2tp_ipsec,pptp,bogus" the result is [UDP, Pptp, L2tp]:
            // "bogus" falls back to the empty array, and Distinct drops the second Pptp while
            // keeping first-seen order.
            return protocols == null
                ? NoProtocols
                : protocols.Split(',').SelectMany(x => _reverse.TryGetValue(x) ?? NoProtocols).Distinct().ToArray();
        }
    }
}
