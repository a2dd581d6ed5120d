/*
 * Contract for parsing an OpenVPN output stream into state changes and log lines.
 */
using System;
using System.IO;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;

namespace BrabeZa.VpnService.Implementation.OpenVPN
{
    public interface IOpenVPNStreamProcessor
    {
        event Action<OpenVPNStateChange> StateChanged;
        event Action<OpenVPNLogMessage> NewLogLine;

        void Process(StreamReader stream);
    }
}
