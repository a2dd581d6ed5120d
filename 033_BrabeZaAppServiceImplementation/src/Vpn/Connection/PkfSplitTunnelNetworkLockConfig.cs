/*
 * Settings holder for the network lock mode, the split tunnel mode and the process paths, shaped
 * for JSON where both enums are written by name.
 */
using System.Collections.Generic;

using BrabeZa.AppService.Grpc;

using Newtonsoft.Json;

using Xc;

namespace BrabeZa.AppService.Implementation.Vpn.Connection
{
public class PkfSplitTunnelNetworkLockConfig
    {
        /// <summary>
        /// Writes the enum as its member name instead of its numeric value.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public PkfNetworkLockMode NetworkLockMode { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public PkfSplitTunnelMode SplitTunnelMode { get; set; }

        public List<string> SplitTunnelProcesses { get; set; }
    }
}
