/*
 * Aliases take ConnectionState from the app service gRPC namespace and ConnectionStateReply from
 * the VPN service one, since both namespaces are imported. The manager exposes the latest state
 * from each side and gets, sets, waits for or resets the ManagerState.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.VpnService.Grpc;
using System;
using Xc;
using ConnectionState = BrabeZa.AppService.Grpc.ConnectionState;
using ConnectionStateReply = BrabeZa.VpnService.Grpc.ConnectionStateReply;

namespace BrabeZa.AppService.Implementation.Vpn
{
    public interface IVpnConnectionStateManager
    {
        event Action<ConnectionState> AppServiceStateChanged;
        ConnectionStateReply LatestVpnServiceState { get; }
        ConnectionState LatestUiConnectionState { get; }

        ManagerState GetManagerState();
        void WaitFor(ManagerState state);
        void Reset();
        void SetState(ManagerState state);
        void SetCurrentEndpoint(IVpnEndpoint endpoint);
    }
}
