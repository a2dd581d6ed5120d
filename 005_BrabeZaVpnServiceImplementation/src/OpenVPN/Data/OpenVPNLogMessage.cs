/*
 * A single OpenVPN output line with its leading timestamp, or a null time when that can't be
 * parsed.
 */
using System;

namespace BrabeZa.VpnService.Implementation.OpenVPN.Data
{
    public class OpenVPNLogMessage
    {
        public DateTime? ParsedTime { get; set; }
        public string Message { get; set; }
    }
}
