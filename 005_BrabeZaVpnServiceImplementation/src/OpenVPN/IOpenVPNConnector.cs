/*
 * Contract for running and stopping an OpenVPN connection, with the last state and a change event.
 * Run also takes a retry count and settings, and a shared token source links Run and Stop.
 */
using System;
using System.Threading;
using BrabeZa.VpnService.Grpc;
using BrabeZa.VpnService.Implementation.OpenVPN.Data;

namespace BrabeZa.VpnService.Implementation.OpenVPN
{
    public interface IOpenVPNConnector
    {
        event Action<OpenVPNStateChange> ConnectionStateChanged;

        OpenVPNStateChange LastStateChange { get; }

        void Run(OpenVPNConfig config, int retryCount, OvpnSettings ovpnSettings, CancellationTokenSource cancellationTokenSource = null);

        bool Stop(CancellationTokenSource cancellationTokenSource = null);
    }
}
