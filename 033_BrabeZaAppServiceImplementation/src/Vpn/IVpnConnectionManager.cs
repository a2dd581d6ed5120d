/*
 * Connect and RetryConnect take a ConnectRequest, Restart takes only a reason and details, and
 * Disconnect takes its own request. DisconnectReason resolves to the Soldavel type through the
 * alias.
 */
using System;
using BrabeZa.AppService.Grpc;
using Xc;
using Xc.Soldavel;
using DisconnectReason = Xc.Soldavel.DisconnectReason;

namespace BrabeZa.AppService.Implementation.Vpn
{
    // Interface to single process spawning & disconnecting for testing purposes
    public interface IVpnConnectionManager : IDisposable
    {
        ConnectReply Connect(ConnectRequest request);

        ConnectReply RetryConnect(ConnectRequest request);

        ConnectReply Restart(DisconnectReason restartReason, string reasonDetails);

        DisconnectReply Disconnect(DisconnectRequest request);
    }
}
