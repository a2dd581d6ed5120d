/*
 * Contract for reading a Lightway output stream and raising state changes and log lines from it.
 */
using BrabeZa.VpnService.Implementation.Lightway.Data;
using System;
using System.IO;

namespace BrabeZa.VpnService.Implementation.Lightway
{
    public interface ILightwayStreamProcessor
    {
        event Action<LightwayStateChange> StateChanged;
        event Action<LightwayLogMessage> NewLogLine;

        void Process(StreamReader stream);
    }
}
